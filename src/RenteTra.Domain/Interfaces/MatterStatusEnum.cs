namespace RenteTra.Domain.Interfaces
{
    /// <summary>
    /// Sent to the server by name, so renaming a member changes what the server receives.
    /// </summary>
    public enum MatterStatusEnum
    {
        RequestOK,
        OtherError,
        FAILED
    }
}
