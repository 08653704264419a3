using System;
using System.Collections;

namespace evrilix.ListLabel14
{

	/// <summary>
	/// A collection holding @see: evrilix.ListLabel14.DesignerAction objects
	/// </summary>
	public class DesignerActionCollection : System.Collections.CollectionBase
	{


		/// <summary>
		/// gets or sets objects in the collection.
		/// </summary>
		///
		public DesignerAction this[int index]
		{
			// The cast throws if a non-DesignerAction was placed in the list through the untyped
			// IList interface.
			get { return ((DesignerAction)(this.List[index])); }
		  set { this.List[index] = value; }
		}
			/// <summary>
		/// adds an object to the collection.
		/// </summary>
		///
		public int Add(DesignerAction value)
		{
			return this.List.Add(value);
		}
		/// <summary>
		/// adds an range array of <see cref="evrilix.ListLabel14.DesignerAction"/> to the collection.
		/// </summary>
		///
		public void AddRange( DesignerAction[] value)
		{
			// A null array throws here; elements are added one by one, so a failure partway
			// through leaves the earlier ones added.
			for (int i = 0; i < value.Length; i++)
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// adds the objects of another <see cref="evrilix.ListLabel14.DesignerActionCollection"/> to the collection.
		/// </summary>
		///
		public void AddRange(DesignerActionCollection value)
		{
			// Passing this same collection never ends, because Count grows with each Add.
			for (int i = 0; i < value.Count; i++)
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// gets if object exists in the collection.
		/// </summary>
		///
		public bool Contains(DesignerAction value)
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Copies the <see cref="evrilix.ListLabel14.DesignerActionCollection"/> to
		///an array, starting at a particular <see cref="Array"/> index.
		/// </summary>
		///
		public void CopyTo( DesignerAction[] array, int index)
		{
			this.List.CopyTo(array, index);
		}


		/// <summary>
		/// Searches for the the specified object and returns the zero-based index of the first occurrence within the entire
		/// <see cref="evrilix.ListLabel14.DesignerActionCollection"/>
		/// </summary>
		///
		public int IndexOf(DesignerAction value)
		{
			return this.List.IndexOf(value);
		}

		/// <summary>
		/// Inserts an existing object into the <see cref="evrilix.ListLabel14.DesignerActionCollection"/> at the
		/// specified index.
		/// </summary>
		///
		public void Insert(int index, DesignerAction value)
		{
			this.List.Insert(index, value);
		}

		/// <summary>
		/// Returns the enumerator for the <see cref="evrilix.ListLabel14.DesignerActionCollection"/>.
		/// </summary>
		///
		public new DesignerActionEnumerator GetEnumerator()
		{
			// The new GetEnumerator lets foreach return DesignerAction without a cast; the untyped
			// IEnumerable path still uses the base enumerator.
			return new DesignerActionEnumerator(this);
		}


		/// <summary>
		/// Removes the specified object from the collection.
		/// </summary>
		///
		public void Remove(DesignerAction value)
		{
			this.List.Remove(value);
		}

		#region Nested type: DesignerActionEnumerator

		/// <summary>
		/// A type-safe strongly typed enumerator that iterates through a
		/// strongly typed <see cref="evrilix.ListLabel14.DesignerActionCollection"/>.
		/// </summary>
		///
	  public class DesignerActionEnumerator : IEnumerator
		{
			IEnumerator baseEnumerator;

			/// <summary>
			/// Create the enumerator.
			/// </summary>
			///
			public DesignerActionEnumerator(DesignerActionCollection mappings)
			{
				// The base enumerator is taken through IEnumerable, which avoids calling the new typed
				// GetEnumerator and recursing.
				this.baseEnumerator = ((IEnumerable)mappings).GetEnumerator();
			}

			/// <summary>
			/// Gets the current.
			/// </summary>
			///
			public DesignerAction Current
			{
			  get { return ((DesignerAction)(this.baseEnumerator.Current)); }
			}

			/// <summary>
			/// Gets the current object in a collection.
			/// </summary>
			///
			object IEnumerator.Current
			{
			  get { return baseEnumerator.Current; }
			}

			/// <summary>
			/// Advances the enumerator to the next object in the <see cref="evrilix.ListLabel14.DesignerActionCollection"/> and returns a
			/// bool value that indicates if operation succeeded.
			/// </summary>
			///
			public bool MoveNext()
			{
			  return baseEnumerator.MoveNext();
			}

			/// <summary>
			/// Advances the enumerator to the next object in the <see cref="evrilix.ListLabel14.DesignerActionCollection"/> and returns a
			/// bool value that indicates if operation succeeded.
			/// </summary>
			///
			bool IEnumerator.MoveNext()
			{
			  return baseEnumerator.MoveNext();
			}

			/// <summary>
			/// Reset the enumerator.
			/// </summary>
			///
			public void Reset()
			{
				baseEnumerator.Reset();
			}

			void IEnumerator.Reset()
			{
				baseEnumerator.Reset();
			}
		}

		#endregion Nested type: DesignerActionEnumerator
	}
}
