using UnityEngine;
using BrareNia.Attachment;

/// <summary>
/// Links a comment (label) object of the accurate drawing to its engine Comment.
/// </summary>
public class CommentData : MonoBehaviour
{
    public Comment myComment;
}
