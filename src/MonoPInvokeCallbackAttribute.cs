/*
 * Attribute that marks methods used as callbacks from native code.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{}
}
