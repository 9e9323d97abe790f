using System.Collections.Generic;

/// <summary>
/// The common face of the classic field and the Mexican train field, as input handling uses it.
/// </summary>
public interface IFieldComponent
{
    bool IsEmpty { get; }

    bool IsEnable { get; }

    /// <summary>
    /// Highlights the field bones that match the given bones and returns them; null clears the
    /// highlight.
    /// </summary>
    List<BoneUnity> Select(List<Domino.Bone> bones);
}
