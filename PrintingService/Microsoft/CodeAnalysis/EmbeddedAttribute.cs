/*
 * Declares an internal, sealed, memberless marker attribute in the Microsoft.CodeAnalysis
 * namespace.
 */
namespace Microsoft.CodeAnalysis;

sealed class EmbeddedAttribute : global::System.Attribute;
