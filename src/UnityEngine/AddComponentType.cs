/*
 * Three ways to add a component, numbered 0 to 2 and declared inside the UnityEngine namespace.
 */
namespace UnityEngine
{
    public enum AddComponentType : int
    {
        OnlyOne = 0,
        Replace = 1,
        Add = 2
    }
}
