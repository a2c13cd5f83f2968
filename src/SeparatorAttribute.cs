using UnityEngine;

/// <summary>
/// Marks a field with a heading, e.g. [Separator("Score Panel")], so the inspector groups the
/// fields below it under that title.
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;

    public SeparatorAttribute(string title)
    {
        this.title = title;
    }
}
