/*
 * Declares a module-level attribute that holds a ref safety rules version number and may be
 * applied only once.
 */
namespace System.Runtime.CompilerServices;
using System;
using System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
sealed class RefSafetyRulesAttribute(int version) : Attribute
{
    public int Version { get; } = version;
}
