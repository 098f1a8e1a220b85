using System;
using System.Collections;


namespace Valmebex.Utilities
{
	/// <summary>
	/// An in-place quicksort for ArrayList items that implement IComparable.
	/// </summary>
	public class Sort
	{
		/// <summary>
		/// This method sorts an ArrayList of items that implement the IComparable interface using the QuickSort algorithm
		/// </summary>
		/// <param name="alValues">ArrayList to be sorted</param>
		public static void QuickSort(ArrayList alValues)
		{
			// An empty list is left untouched. Only the first element is type-checked; later
			// elements are cast with as.
			if(alValues.Count > 0)
			{
				if(alValues[0] is IComparable)
				{
					IComparable [] arValues = new IComparable[alValues.Count];

					for(int i = 0; i < alValues.Count; i++)
					{
						arValues[i] = alValues[i] as IComparable;
					}

					QuickSort(arValues, 0, arValues.Length - 1);

					// The same ArrayList instance is refilled in sorted order.
					alValues.Clear();

					foreach(IComparable obj in arValues)
					{
						alValues.Add(obj);
					}
				}
				else
				{
					throw new Exception("Cannot perform quick sort on elements unless they implement the IComparable interface");
				}
			}
		}

		/// <summary>
		/// Sorts the index range of the array by pivoting it and sorting both sides of the pivot point
		/// </summary>
		/// <param name="arValues">array of items to be sorted</param>
		/// <param name="iLower">left index</param>
		/// <param name="iUpper">right index</param>
		private static void QuickSort(IComparable[] arValues, int iLower, int iUpper)
		{
			if(iLower < iUpper)
			{
				// The pivot is already at its final index, so it is excluded from both halves.
				int iPivot = Pivot(arValues, iLower, iUpper);
				QuickSort(arValues, iLower, iPivot - 1);
				QuickSort(arValues, iPivot + 1, iUpper);
			}
		}

		/// <summary>
		/// Pivots the array so that all the elements to right of the pivot point are greater in value than all elements that
		/// are to the left of the pivot point. The algorithm select the item on the left of the index range to be the pivot
		/// item. It then marches forward from the left to find an item greater than the pivot and from the right to find an item
		/// less than or equal to the pivot.
		/// </summary>
		/// <param name="arValues">array of items to be sorted</param>
		/// <param name="iLower">left index</param>
		/// <param name="iUpper">right index</param>
		private static int Pivot(IComparable[] arValues, int iLower, int iUpper)
		{
			int iLeft = iLower + 1;
			object objPivot = arValues[iLower];
			int iRight = iUpper;

			while(iLeft <= iRight)
			{
				//march from the left until an item greater than the pivot is found
				while(iLeft <= iRight && arValues[iLeft].CompareTo(objPivot) <= 0) 
				{
					iLeft ++;
				}

				//march from the right until an item less than or equal to the pivot is found
				while(iLeft <= iRight && arValues[iRight].CompareTo(objPivot) > 0) 
				{
					iRight --;
				}

				if(iLeft < iRight) 
				{
					Swap(arValues, iLeft, iRight);
					iLeft ++;
					iRight --;
				}

			}
			
			// iRight ends on the last element not greater than the pivot. For example, [5,3,8,1]
			// becomes [5,3,1,8] after one swap, then [1,3,5,8], and 2 is returned.
			Swap(arValues, iLower, iRight);

			return iRight;

		}

			


		/// <summary>
		///  Swaps two values in an array
		/// </summary>
		/// <param name="arValues">an array containing values</param>
		/// <param name="iLeft">left index</param>
		/// <param name="iRight">right index</param>
		private static void Swap(object[] arValues, int iLeft, int iRight)
		{
			object objLeft = arValues[iLeft];
			arValues[iLeft] = arValues[iRight];
			arValues[iRight] = objLeft;
		}
	}
}
