using System;

/// <summary>
/// Marks a serialized field that is wired in the editor (scene or prefab) rather than in code.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EditorAssignedAttribute : Attribute {
}
