/// <summary>
/// Holder that AccurateDrawCreateGObj keeps one instance of (declareAOT); nothing is read from it.
/// </summary>
public class DeclareAot
{
}
