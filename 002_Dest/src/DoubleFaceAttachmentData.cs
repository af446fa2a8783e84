using UnityEngine;
using BrareNia.Attachment;

/// <summary>
/// Links a door, window or opening object of the accurate drawing to its engine
/// DoubleFaceAttachment.
/// </summary>
public class DoubleFaceAttachmentData : MonoBehaviour
{
    public DoubleFaceAttachment myDoubleFaceAttachment;
}
