using UnityEngine;
using BrareNia.Attachment;

/// <summary>
/// Links a beam object of the accurate drawing to its engine Beam.
/// </summary>
public class BeamData : MonoBehaviour
{
    public Beam myBeam;
}
