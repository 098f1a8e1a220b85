/*
 * Implements IDictionary over an ArrayList of DictionaryEntry values and offers the same protected
 * hooks as DictionaryBase, so a subclass can check or react to changes. Every lookup is a linear
 * scan that compares keys with Equals. Add, the indexer setter, Remove and Clear call the matching
 * hooks before and after they change the list.
 */
using System;
using System.Collections;

namespace Valmebex.Utilities
{
    public abstract class WinCEDictionaryBase : IDictionary
    {		
		// Properties.

		protected IDictionary Dictionary
		{
			// Returns this object, so subclass code that uses Dictionary goes through the
			// IDictionary members below and their hooks.
			get { return this; }
		}
	
		// Fields.
		
		private ArrayList m_lstEntries = new ArrayList();

		// Constructors.
		
		public WinCEDictionaryBase()
		{
		}

		/// <summary>
		/// Wraps the ArrayList enumerator as an IDictionaryEnumerator; each Current is a boxed
		/// DictionaryEntry.
		/// </summary>
		private class EntryEnumerator : IDictionaryEnumerator
		{
			private readonly IEnumerator m_objEnumerator;

			public EntryEnumerator(IEnumerator objEnumerator)
			{
				m_objEnumerator = objEnumerator;
			}

			public DictionaryEntry Entry
			{
				get { return (DictionaryEntry)m_objEnumerator.Current; }
			}

			public object Key
			{
				get { return Entry.Key; }
			}

			public object Value
			{
				get { return Entry.Value; }
			}

			public object Current
			{
				get { return m_objEnumerator.Current; }
			}

			public bool MoveNext()
			{
				return m_objEnumerator.MoveNext();
			}

			public void Reset()
			{
				m_objEnumerator.Reset();
			}
		}

		// IDictionary Members.

		ICollection IDictionary.Keys
		{
			get
			{
				// Builds a new list on each call, in list order, so later changes to the
				// dictionary don't show in it.
				ArrayList lstKeys = new ArrayList();

				foreach(DictionaryEntry objEntry in m_lstEntries)
                {
					lstKeys.Add(objEntry.Key);
                }
				
				return lstKeys;
			}
		}

		ICollection IDictionary.Values
		{
			get
			{
				// Same as Keys: a fresh copy of the values, in list order.
				ArrayList lstValues = new ArrayList();

				foreach(DictionaryEntry objEntry in m_lstEntries)
                {
					lstValues.Add(objEntry.Value);
                }
			
				return lstValues;
			}
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public IDictionaryEnumerator GetEnumerator()
		{
			return new EntryEnumerator(m_lstEntries.GetEnumerator());
		}

		object IDictionary.this[object key]
		{
			get 
			{ 
				// Returns the value of the first matching entry, or null if none matches, so a
				// missing key and a stored null look the same.
				object objValue = null;
				
				foreach(DictionaryEntry objEntry in m_lstEntries)
                {
					if (objEntry.Key.Equals(key))
                    {
						objValue = objEntry.Value;
						break;
                    }
                }

				return objValue; 
			}

			set
			{ 
				// Setting a key that is not present adds it at the end, through OnSet with a null
				// old value, as DictionaryBase does.
				foreach(DictionaryEntry objEntry in m_lstEntries)
				{
					if (objEntry.Key.Equals(key))
					{ //  Found it!
						// Both hooks run before the list changes, so an exception from either one
						// leaves the stored entry as it was.
						OnValidate(key, value);
						OnSet(key, objEntry.Value,value);

						// Since this is a collection of value types 

						// we need to remove the original and add 

						// the new value.

						m_lstEntries.Remove(objEntry) ;

						// The new entry is appended, so updating a key moves it to the end of the
						// enumeration order.
						m_lstEntries.Add(new DictionaryEntry(key, value));

						// objEntry is a copy of the removed struct, so it still carries the old
						// value passed here.
						OnSetComplete(key, objEntry.Value, value);
						return;
					}
				}
				OnValidate(key, value);
				OnSet(key, null, value);
				m_lstEntries.Add(new DictionaryEntry(key, value));
				OnSetComplete(key, null, value);
			}
		}

		void IDictionary.Remove(object key)
		{
			foreach(DictionaryEntry objEntry in m_lstEntries)
			{
				if (objEntry.Key.Equals(key))
				{ //  Found it!
					// OnRemove runs before the entry leaves the list and OnRemoveComplete after. A
					// key that isn't found returns without calling either hook.
					OnRemove(key, objEntry.Value) ;

					m_lstEntries.Remove(objEntry) ;

					OnRemoveComplete(key, objEntry.Value);
					return ;
				}
			}
		}

		public bool Contains(object key)
		{
			bool bFound = false;

			foreach(DictionaryEntry objEntry in m_lstEntries)
            {
				if (objEntry.Key.Equals(key))
                {
					bFound = true;
					break;
                }
            }
	
			return bFound ;
		}

		public void Clear()
		{
			// Clear calls OnClear before the list is emptied and OnClearComplete after.
			OnClear();
			m_lstEntries.Clear();
			OnClearComplete();
		}

		/// <summary>
		/// There is no duplicate check, so adding an existing key stores a second entry, and
		/// lookups then find only the first.
		/// </summary>
		void IDictionary.Add(object key, object value)
		{
			OnValidate(key, value);
			OnInsert(key, value);
				
			m_lstEntries.Add(new DictionaryEntry(key, value));
			
			OnInsertComplete(key, value);
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public int Count
		{
			get { return m_lstEntries.Count; }
		}

		/// <summary>
		/// Writes each DictionaryEntry into consecutive slots starting at index. If the array is
		/// too short, SetValue throws after the earlier entries have already been written.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			// Copy all entries to an array.
			
			if (array != null)
			{
				if (index >= 0)
				{
					if (array.Rank <= 1)
					{
						foreach(DictionaryEntry objEntry in m_lstEntries)
						{
							array.SetValue(objEntry, index);
							index++;
						}
					}
					else
					{
						throw new ArgumentException("Array is multi-dimensional","array");
					}
				}
				else
				{
					throw new ArgumentOutOfRangeException("index","Index is out of range");
				}
			}
			else
			{
				throw new ArgumentNullException("array","Null array reference");
			}
		}

		public object SyncRoot
		{
			// The internal list is used as the lock object for callers that synchronise on
			// SyncRoot.
			get { return m_lstEntries; }
		}

		// IEnumerable Members.
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// Non-generic enumeration yields the raw DictionaryEntry items, the same values
			// GetEnumerator wraps.
			return m_lstEntries.GetEnumerator();
		}

		// Virtual methods.
		
		protected virtual void OnClear()
		{
		}

		protected virtual void OnClearComplete()
		{
		}

		protected virtual object OnGet(object key, object currentValue)
		{
			object objValue = null;
			
			foreach(DictionaryEntry objEntry in m_lstEntries)
            {
				// Returns the boxed DictionaryEntry, not just its value, for the first entry whose
				// key and value both match; otherwise it returns null.
				if (objEntry.Key.Equals(key) && objEntry.Value.Equals(currentValue))
                {
					objValue = objEntry;
					break;
                }
            }

			return objValue;
		}

		protected virtual void OnInsert(object key, object value)
		{
		}

		protected virtual void OnInsertComplete(object key, object value)
		{
		}

		protected virtual void OnRemove(object key, object value)
		{
		}

		protected virtual void OnRemoveComplete(object key, object value)
		{
		}

		protected virtual void OnSet(object key, object oldValue, object newValue)
		{
		}

		protected virtual void OnSetComplete(object key, object oldValue, object newValue)
		{
		}

		protected virtual void OnValidate(object key, object value)
		{
		}
    }
}
