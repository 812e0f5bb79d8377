/*
 * Declares a sealed attribute whose constructor accepts a Type but keeps nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}
