/// <summary>
/// Parameterless callback for when a Facebook login succeeds.
/// </summary>
public delegate void FacebookSucceedLoginCallback();
