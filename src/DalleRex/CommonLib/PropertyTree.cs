/*
 * Extends TreeView so that selecting a node whose ImageIndex is below 2 collapses its siblings and
 * toggles that node; on expanding, it selects the node's first child.
 */
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Summary description for PropertyTree.
	/// </summary>
	public class PropertyTree : System.Windows.Forms.TreeView
	{
		public PropertyTree()
		{
			this.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(OnAfterSelect);
		}

		private void OnAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node.ImageIndex<2) 
			{ 
				TreeNodeCollection nodes; 

				if (e.Node.Parent != null) 
					nodes = e.Node.Parent.Nodes; 
				else 
					nodes = this.Nodes; 

				foreach(TreeNode cn in nodes) 
					if(cn != e.Node) 
						cn.Collapse(); 
            
				if(e.Node.IsExpanded == true) 
				{ 
					e.Node.Collapse(); 
				} 
				else 
				{ 
					e.Node.Expand(); 
					// This raises AfterSelect again for the child, which repeats this handling if
					// its ImageIndex is also below 2.
					SelectedNode = e.Node.FirstNode; 
				} 
			}
		}
	}
}
