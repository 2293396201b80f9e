/*
 * Declares one dispatcher contract for reading and writing a property and calling a method on a
 * target object, each call identified by owner type, member name and a cache key.
 */
using System;


namespace GalviTia.Automation.Util
{
	public interface IAutomationDispatcher
	{
		//Dispatcher Interface
		object PropertyGet(object target, Type propertyOwnerType, string propertyName, Type valueType, string cacheKey);
		void PropertySet(object target, Type propertyOwnerType, string propertyName, object value, Type valueType, string cacheKey);
		/// <summary>
		/// Method hands back the call's result as object, while MethodVoid takes the same arguments
		/// and returns nothing.
		/// </summary>
		object Method(object target, Type methodOwnerType, string methodName, object[] argumentValues, Type[] argumentTypes, string cacheKey);
		void MethodVoid(object target, Type methodOwnerType, string methodName, object[] argumentValues, Type[] argumentTypes, string cacheKey);
	}
}
