public enum CONFIGURATIONOPTIONS
{
    MotorPower,
    CarWeight,
    DriverCorrectionAngle,
    SuspensionStiffness,
    SuspensionHeight,
    TireQuality,
    CarColor,
    /// <summary>
    /// Kept apart from 0 to 6, so new options can be added without shifting its value.
    /// </summary>
    Unknown = 999 // This "should not happen" but so we can't lose it this class feels better place to put it
}
