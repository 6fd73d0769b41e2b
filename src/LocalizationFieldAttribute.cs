using UnityEngine;

/// <summary>
/// Yields a text field that can be localized/searched with a tag.
/// </summary>
public class LocalizationFieldAttribute : PropertyAttribute {}
