/*
 * Defines a sealed attribute that accepts a Type but keeps nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
    /// <summary>
    /// The type argument is discarded, so no field or property exposes it.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type) {
    }
}
