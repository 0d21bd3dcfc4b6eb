// Stands in for the Facebook SDK for Unity (v5/6 era): FBResult, the answer handed to every
// FacebookDelegate, in the global namespace as the SDK had it. Only Text and Error are kept.
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}
