/*
 * Declares TreeNodeExtensions, a static class with no members, so it adds no methods.
 */
using System.Windows.Forms;

public static class TreeNodeExtensions
{
}
