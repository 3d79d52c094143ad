/*
 * Stand-in for the string-hiding helper that the plug-in's resource class calls
 * (Evaluator.Properties.Resources.ResourceManager and AppIcon). The hidden strings are not
 * decoded here and no decoder is written: every call throws. Nothing at run time reaches these
 * members; the dialogs' icon is read through Resources.ev instead.
 */
internal static class Module1
{
    internal static T bf<T>(int key)
    {
        throw new System.NotSupportedException("Hidden strings are not decoded.");
    }

    internal static T bg<T>(int key)
    {
        throw new System.NotSupportedException("Hidden strings are not decoded.");
    }
}
