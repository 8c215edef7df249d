/*
 * The namespace of the game's constants. Window_Review imports it; the constants it needs are in
 * AppConst (namespace HOF), so the namespace holds nothing.
 */
namespace HOF_Const
{
}
