/// <summary>
/// Corners of a wall's outline as MathD.getp gives them: side A runs from A to B, side B from D
/// to C.
/// </summary>
public enum VertexWallMeshA
{
    A = 0,
    B = 1,
    C = 2,
    D = 3,
}
