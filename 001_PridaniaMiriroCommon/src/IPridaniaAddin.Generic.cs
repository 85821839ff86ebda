namespace Pridania.Miriro.Common
{
    /// <summary>
    /// The running add-in of the host application <typeparamref name="TApplication"/>
    /// </summary>
    public interface IPridaniaAddin<TApplication> : IPridaniaAddin
    {
    }
}
