/*
 * Inspector attribute that holds a label in Displayname, which only its constructors can set.
 */
using UnityEngine;

public class ReadOnlyPropertyAttribute : PropertyAttribute
{
    public ReadOnlyPropertyAttribute(string displayName)
    {
        Displayname = displayName;
    }

    public ReadOnlyPropertyAttribute()
    {
        Displayname = string.Empty;
    }

    public string Displayname { get; private set; }
}
