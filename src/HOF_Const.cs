/*
 * The namespace of the game's constants. Window_Review imports it but uses none of them, so the
 * namespace holds nothing.
 */
namespace HOF_Const
{
}
