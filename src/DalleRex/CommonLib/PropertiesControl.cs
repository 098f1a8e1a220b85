/*
 * A user control that puts a left-docked tree beside a scrolling panel of pages. Category nodes
 * have a null Tag. A page node holds its page control in Tag, and the page holds its node in Tag.
 * Pages lists every added page. Choosing a page node hides the other pages and shows the chosen
 * one, then raises OnAfterNodeSelectedEventHandler. Lookups and removals walk the tree
 * depth-first, checking a level's direct children before descending, so callers add a category
 * first and then pages under it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
	public class PropertiesControl : System.Windows.Forms.UserControl
	{
		internal PropertyTree trvProperties;
		private int m_iTreeViewWidth=100;//initial width of tree view

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Every control passed to AddPage, in add order; AfterSelect, AfterExpand and FitPages
		/// iterate this list rather than the panel.
		/// </summary>
		public ArrayList Pages = new ArrayList();
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel pnlTabs;
		private bool m_blnAutoSizeControls=false;

		public event AfterNodeSelectedEventHandler OnAfterNodeSelectedEventHandler;

		/// <summary>
		/// The setter applies Fill or None only to controls already in pnlTabs; AddPage does not
		/// set Dock, so pages added later keep their own.
		/// </summary>
		public bool DockFillPages
		{
			get{return m_blnAutoSizeControls;}
			set{SetAutoSize(value);}
		}

		/// <summary>
		/// Reading on a category node yields null; setting a null or unlisted control leaves the
		/// selection as it is, otherwise AfterSelect fires and shows the page.
		/// </summary>
		public Control SelectedPage
		{
			get
			{
				TreeNode node = this.trvProperties.SelectedNode;
				if(node != null)
					return node.Tag as Control;
				return null;
			}
			set
			{
				TreeNode node = FindNode(value);
				if(node != null)
					this.trvProperties.SelectedNode = node;
			}
		}

		public int TreeWidth
		{
			get
			{
				return this.trvProperties.Width; 
			}
			set
			{
				this.trvProperties.Width = value;
			}
		}

		public PropertiesControl()
		{
			InitializeComponent();
			this.m_iTreeViewWidth = this.trvProperties.Width ;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PropertiesControl));
			this.trvProperties = new PropertyTree();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlTabs = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// trvProperties
			// 
			this.trvProperties.Dock = System.Windows.Forms.DockStyle.Left;
			this.trvProperties.HideSelection = false;
			this.trvProperties.HotTracking = true;
			this.trvProperties.ImageList = this.imageList1;
			this.trvProperties.Location = new System.Drawing.Point(0, 0);
			this.trvProperties.Name = "trvProperties";
			this.trvProperties.ShowLines = false;
			this.trvProperties.ShowPlusMinus = false;
			this.trvProperties.ShowRootLines = false;
			this.trvProperties.Size = new System.Drawing.Size(120, 288);
			this.trvProperties.TabIndex = 2;
			this.trvProperties.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.trvProperties_AfterExpand);
			this.trvProperties.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.trvProperties_AfterCollapse);
			this.trvProperties.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvProperties_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(120, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 288);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// pnlTabs
			// 
			this.pnlTabs.AutoScroll = true;
			this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTabs.Location = new System.Drawing.Point(123, 0);
			this.pnlTabs.Name = "pnlTabs";
			this.pnlTabs.Size = new System.Drawing.Size(349, 288);
			this.pnlTabs.TabIndex = 4;
			// 
			// PropertiesControl
			// 
			this.Controls.Add(this.pnlTabs);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.trvProperties);
			this.Name = "PropertiesControl";
			this.Size = new System.Drawing.Size(472, 288);
			this.Load += new System.EventHandler(this.PropertiesControl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public TreeNode AddCategory(string strCategory)
		{
			return AddCategory(strCategory,null);
		}

		/// <summary>
		/// A null parent adds at root level; duplicate texts are allowed, and name lookups return
		/// the first match found.
		/// </summary>
		public TreeNode AddCategory(string strCategory,TreeNode objParent)
		{
			TreeNodeCollection nodeColl = objParent != null ? objParent.Nodes : this.trvProperties.Nodes;
			TreeNode objNode = nodeColl.Add(strCategory);
			objNode.ImageIndex = 0;
			objNode.SelectedImageIndex = 1;
			return objNode;
		}

		/// <summary>
		/// trnParent must not be null. The page starts hidden at the panel's top-left corner, and
		/// the new node's text is the control's Text.
		/// </summary>
		public Control AddPage(TreeNode trnParent,Control objControl)
		{
			Pages.Add(objControl);
			objControl.Top = 0;
			objControl.Left = 0;
			objControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			objControl.Visible = false;
			this.pnlTabs.Controls.Add(objControl);
			TreeNode node = trnParent.Nodes.Add(objControl.Text);
			node.ImageIndex = 3;
			node.SelectedImageIndex = 2;
			node.Tag = objControl;
			// Overwrites any Tag the caller had set on the control.
			objControl.Tag = node;
			return objControl;
		}

		/// <summary>
		/// Panel and list removal happen first; the tree search stops at the first node tagged with
		/// the control, and the control is not disposed.
		/// </summary>
		public void RemovePage(Control a_control)
		{
			this.pnlTabs.Controls.Remove(a_control);
			this.Pages.Remove(a_control);
			if(this.trvProperties.Nodes.Count > 0)
			{
				foreach(TreeNode node in this.trvProperties.Nodes)
				{
					if(RemovePageOrNode(node,a_control,null))
						return;
				}
			}
		}

		/// <summary>
		/// Removes the node with its children; pages under it stay in Pages and pnlTabs.
		/// </summary>
		public void RemoveCategory(TreeNode nodeToRemove)
		{
			if(this.trvProperties.Nodes.Count > 0)
			{
				foreach(TreeNode node in this.trvProperties.Nodes)
				{
					if(RemovePageOrNode(node,null,nodeToRemove))
						return;
				}
			}
		}


		/// <summary>
		/// Expects one of controlToRemove or nodeToRemove to be set. It tests parent, then its
		/// direct children, then recurses into each child. Returning immediately after Remove keeps
		/// the enclosing foreach from continuing over a changed collection.
		/// </summary>
		private bool RemovePageOrNode(TreeNode parent,Control controlToRemove,TreeNode nodeToRemove)
		{
			if(controlToRemove != null)
			{
				if(parent.Tag == controlToRemove)
				{
					parent.Remove();
					return true;
				}
			}
			if(nodeToRemove != null)
			{
				if(parent == nodeToRemove)
				{
					parent.Remove();
					return true;
				}
			}
			foreach(TreeNode node in parent.Nodes)
			{
				if(controlToRemove != null)
				{
					if(node.Tag == controlToRemove)
					{
						node.Remove();
						return true;
					}		
				}
				else if(nodeToRemove != null)
				{
					if(nodeToRemove == node)
					{
						node.Remove();
						return true;
					}
				}
			
			}
			foreach(TreeNode node in parent.Nodes)
			{
				if(RemovePageOrNode(node,controlToRemove,nodeToRemove))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null when the first case-insensitive text match is a category, even if a deeper
		/// page has the same text.
		/// </summary>
		public Control GetPageNode(string name)
		{
			TreeNode node = FindNode(null,name,null);
			if(node != null && node.Tag != null)
				return node.Tag as Control;
			return null;
		}

		private TreeNode FindNode(Control control)
		{
			if(control == null)
				return null;
			return FindNode(control,null,null);
		}

		/// <summary>
		/// When name is given, objToFind is ignored. Example: root nodes A (with child "X") and B
		/// named "X": B is found before A's child because each level is scanned before any
		/// recursion.
		/// </summary>
		private TreeNode FindNode(Control objToFind,string name,TreeNode objParent)
		{
			TreeNodeCollection nodeColl = objParent != null ? objParent.Nodes : this.trvProperties.Nodes;
			foreach(TreeNode node in nodeColl)
			{
				if(name != null)
				{
					if(node.Text.ToUpper() == name.ToUpper())
						return node;
				}
				else if(objToFind != null && node.Tag != null)
				{
					Control control = node.Tag as Control;
					if(control != null)
					{
						if(objToFind == control)
							return node;
					}
				}
			}
			foreach(TreeNode node in nodeColl)
			{
				TreeNode fNode = FindNode(objToFind,name,node);

				if(fNode != null)
					return fNode;
			}
			return null;
		}

		public TreeNode GetCategoryNode(string strCategoryName)
		{
			return GetCategoryNode(strCategoryName,null);
		}

		/// <summary>
		/// Returns null when the first node matching the name is a page rather than a category.
		/// </summary>
		public TreeNode GetCategoryNode(string strCategoryName,TreeNode objParent)
		{
			TreeNode node = FindNode(null,strCategoryName,objParent);
			if(node != null && node.Tag == null)
				return node;
			return null;
		}

		public ArrayList GetCategories()
		{
			return GetCategories(null);
		}

		/// <summary>
		/// Looks only at direct children, not the whole subtree, and returns their texts.
		/// </summary>
		public ArrayList GetCategories(TreeNode objParent)
		{
			ArrayList result = new System.Collections.ArrayList();
			TreeNodeCollection nodeColl = objParent != null ? objParent.Nodes : this.trvProperties.Nodes;
			foreach(TreeNode node in nodeColl)
			{
				if(node.Tag == null)
					result.Add(node.Text);
			}
			return result;
		}

		public ArrayList GetCategoryPages(string strCategoryName)
		{
			return GetCategoryPages(strCategoryName,GetCategoryNode(strCategoryName));
		}

		/// <summary>
		/// Only direct children with a Tag are collected; if the one-argument overload finds no
		/// category, the root level's pages are returned.
		/// </summary>
		public ArrayList GetCategoryPages(string strCategoryName,TreeNode objParent)
		{
			ArrayList result = new System.Collections.ArrayList();
			TreeNodeCollection nodeColl = objParent != null ? objParent.Nodes : this.trvProperties.Nodes;
			foreach(TreeNode node in nodeColl)
			{
				if(node.Tag != null)
					result.Add(node.Tag);
			}
			return result;
		}

		/// <summary>
		/// Parent must not be null. Example: control 472 wide, tree 120, splitter 3, so the page
		/// area is 349; a widest page of 400 grows Parent by 51. Height changes by tallest page
		/// minus this.Height. With no pages both maxima stay 0.
		/// </summary>
		public void FitPages()
		{
			int maxHeight = 0;
			int maxWidth = 0;
			foreach(Control control in this.Pages)
			{
				if(control.Height > maxHeight)
					maxHeight = control.Height;
				if(control.Width > maxWidth)
					maxWidth = control.Width;
			}
			this.Parent.Height -= this.Height;
			this.Parent.Height += maxHeight;
			this.Parent.Width += maxWidth - (this.Width - (this.trvProperties.Width + this.splitter1.Width));
		}

		void SetAutoSize(bool a_blnFill)
		{
			m_blnAutoSizeControls = a_blnFill;
			foreach(Control ctrl in this.pnlTabs.Controls)
			{
				if(a_blnFill)
					ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
				else
					ctrl.Dock = System.Windows.Forms.DockStyle.None;
			}
		}

		/// <summary>
		/// Category nodes neither change visibility nor raise the event.
		/// </summary>
		private void trvProperties_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node.Tag != null)
			{
				Control control = e.Node.Tag as Control;
				foreach(Control page in this.Pages)
				{
					if(page != control)
						page.Visible = false;
				}
				control.Visible=true;
				if(OnAfterNodeSelectedEventHandler != null)
					OnAfterNodeSelectedEventHandler(this,e);
			}
		}

		/// <summary>
		/// Only root nodes react; the first visible page in Pages is reselected if it is a direct
		/// child of the expanded node, and no later page is checked.
		/// </summary>
		private void trvProperties_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node.Parent == null)
			{
				e.Node.ImageIndex = 1;
				TreeNodeCollection nodes = e.Node.Nodes;
				foreach(Control control in this.Pages)
				{
					if(control.Visible)
					{
						foreach(TreeNode node in nodes)
						{
							if(node.Tag as Control == control)
							{
								this.trvProperties.SelectedNode = node;
								break;
							}
						}
						break;
					}
				}
			}
		}

		private void trvProperties_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node.Parent == null)
				e.Node.ImageIndex = 0;
		}

		private void PropertiesControl_Load(object sender, EventArgs e)
		{
			//make sure to invalidate treeview width 
			int treeWidth = this.trvProperties.Width;
			// The width ends at its saved value; only the two intermediate sizes differ.
			this.trvProperties.Width = 300;
			this.trvProperties.Width = 5;
			this.trvProperties.Width = treeWidth;

		}
	}
}
