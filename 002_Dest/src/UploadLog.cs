/// <summary>
/// Holder for the current upload log (ShareMethods.currentUpLoadLog); nothing is read from it.
/// </summary>
public class UploadLog
{
}
