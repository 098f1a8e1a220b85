/*
 * Tells whether a type implements an interface by matching interface names case-insensitively
 * through FindInterfaces; the object and Type overloads reduce to the string form.
 */
using System;
using System.Reflection;


namespace Valmebex.Utilities
{
	public class ReflectionUtilities
	{
		private static bool FilterEquality(Type typObject, object objCriteria)
		{
			// Compares the full ToString names, so "system.idisposable" matches System.IDisposable
			// but "IDisposable" alone does not.
			return typObject.ToString().ToUpper() == objCriteria.ToString().ToUpper();
		}

		public static bool DoesObjectSupportInterface(object objObject, string strInterface)
		{
			return DoesTypeSupportInterface(objObject.GetType(), strInterface);
		}

		public static bool DoesTypeSupportInterface(Type objType, Type typInterface)
		{
			string strInterface = typInterface.ToString();
			return DoesTypeSupportInterface(objType, strInterface);
		}

		public static bool DoesTypeSupportInterface(Type objType, string strInterface)
		{
			bool retVal = false;

			// A null type yields false.
			if(null != objType) 
				retVal = objType.FindInterfaces(new TypeFilter(ReflectionUtilities.FilterEquality), strInterface).Length > 0;

			return retVal;
		}
	}
}
