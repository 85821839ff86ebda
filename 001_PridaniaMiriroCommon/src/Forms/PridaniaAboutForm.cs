namespace Pridania.Miriro.Common.Forms
{
    /// <summary>
    /// The earlier about window of the add-ins, now shown by <see cref="PridaniaAboutFormNew"/>.
    /// The settings still name it to read the version of the add-in's assembly.
    /// </summary>
    public static class PridaniaAboutForm
    {
    }
}
