/*
 * A DictionaryBase-backed collection keyed by strings that can cap key length. The OnInsert,
 * OnSet, OnRemove and OnValidate hooks each throw ArgumentException for a key that is not a
 * string. When a limit is set, they also throw for a key longer than the limit.
 */
using System;
using System.Collections;

namespace Valmebex.Utilities
{
	[Serializable]
	public class GenericDictionary: DictionaryBase
	{
		public object this[string key]
		{
			get { return Dictionary[key]; }
			set { Dictionary[key] = value; }
		}

		/// <summary>
		/// -1 passes through to the other constructor as "no length limit".
		/// </summary>
		public GenericDictionary(): this(-1)
		{
			
		}

		/// <summary>
		/// Maximum key length in characters; -1 turns the check off, and 0 allows only the empty
		/// string.
		/// </summary>
		private readonly int m_iMaxKeyLength = -1;

		public GenericDictionary(int iMaxKeyLength)
		{
			m_iMaxKeyLength = iMaxKeyLength;
		}

		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

		public void Add(string strKey, object value)
		{
			Dictionary.Add(strKey, value);
		}

		public bool ContainsKey(string strKey)
		{
			return Dictionary.Contains(strKey);
		}

		public void Remove(string strKey)
		{
			Dictionary.Remove(strKey);
		}

		protected override void OnInsert(object objKey, object value) 
		{
			// The type test is an exact match, so only keys whose runtime type is String pass.
			if (objKey.GetType() == Type.GetType("System.String"))
			{
				string strTempKey = (string)objKey;

				// Example: with a limit of 8, "abcdefgh" (8 characters) passes and "abcdefghi" (9
				// characters) throws.
				if (m_iMaxKeyLength != -1)
				{
					if (strTempKey.Length > m_iMaxKeyLength)
					{
						throw (new ArgumentException(String.Format("key must be no more than {0} characters in length.", m_iMaxKeyLength),"key"));
					}
				}
			}
			else
			{
				throw (new ArgumentException("key must be of type String.", "key"));
			}
		}                         
		/// <summary>
		/// Runs the same two key checks as OnInsert, for removals.
		/// </summary>
		protected override void OnRemove(object objKey, object value) 
		{
			if (objKey.GetType() == Type.GetType("System.String"))
			{
				string strTempKey = (string)objKey;                                     
				if (m_iMaxKeyLength != -1)                                  
				{                                      
					if (strTempKey.Length > m_iMaxKeyLength)                            
						throw (new ArgumentException(String.Format("key must be no more than {0} characters in length.", m_iMaxKeyLength),"key"));
				}
			}
			else
				throw (new ArgumentException("key must be of type String.", "key"));
		}
		/// <summary>
		/// Assignments through this[key] reach this hook, so the indexer enforces the same key
		/// rules as Add.
		/// </summary>
		protected override void OnSet(object objKey, object objOldValue, object objNewValue) 
		{
			if (objKey.GetType() == Type.GetType("System.String"))
			{
				string strTempKey = (string)objKey;

				if (m_iMaxKeyLength != -1)
				{
					if (strTempKey.Length > m_iMaxKeyLength)
						throw (new ArgumentException(String.Format("key must be no more than {0} characters in length.", m_iMaxKeyLength),"key"));
				}
			}
			else
				throw (new ArgumentException("key must be of type String.", "key"));
		}
		/// <summary>
		/// Repeats the key checks, for every operation that DictionaryBase validates.
		/// </summary>
		protected override void OnValidate(object objKey, object value) 
		{
			if (objKey.GetType() == Type.GetType("System.String"))
			{
				string strTempKey = (string)objKey;

				if (m_iMaxKeyLength != -1)
				{
					if (strTempKey.Length > m_iMaxKeyLength)
						throw (new ArgumentException(String.Format("key must be no more than {0} characters in length.", m_iMaxKeyLength),"key"));
				}
			}
			else
				throw (new ArgumentException("key must be of type String.", "key"));
		}
	}
}
