using UnityEngine;

/// <summary>
/// Marks an art gallery entry, the parent of the images that BBImageBigifier shows full size.
/// </summary>
public class BBGalleryItem : MonoBehaviour
{
}
