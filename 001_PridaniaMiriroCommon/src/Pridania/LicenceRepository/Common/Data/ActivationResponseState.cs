namespace Pridania.LicenceRepository.Common.Data
{
    /// <summary>
    /// Answer of the licence server to an activation or validation
    /// </summary>
    public enum ActivationResponseState
    {
        Unknown = 0,
        NotFound = 1,
        MaximumActivationsReached = 2,
        LicenceKeyExpired = 3,
        LicenceOrAccountDeleted = 4,
        Activated = 5,
        AlreadyActivated = 6
    }
}
