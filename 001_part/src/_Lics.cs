/// <summary>
/// Enumerations for licence activation: its overall state and status, the reasons it can fail, and
/// the step an activation flow has reached.
/// </summary>
public enum ActivationState
{
    None,
    Error,
    Activated,
    Cracked
}

public enum ActivationStatus
{
    NotActivated,
    Activated
}

public enum ActivationError
{
    None,
    ActivationNotFound,
    ListError,
    ServerError,
    UserNotFound,
    NoAvailableLicenses
}

public enum ActivationStep
{
    None,
    FirstCheck,
    InputData,
    SubmitData
}
