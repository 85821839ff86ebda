namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Where a library lives and who shares it.
    /// </summary>
    public enum LibraryInstanceType
    {
        Local,
        LocalPlusUser,
        DefaultFileSystemInstancePath,
        Team,
        Company,
        Central,
        System
    }
}
