using UnityEngine;

/// <summary>
/// Puts gear and props on characters.
/// </summary>
public static class BoneAttachment
{
    // Puts a copy of the attachment on the target, as a child at its origin.
    public static GameObject ShowAttachment( GameObject target, GameObject attachment )
    {
        GameObject copy = (GameObject)Object.Instantiate( attachment );
        copy.name = attachment.name;
        copy.transform.SetParent( target.transform, false );
        return copy;
    }
}
