// Whether a multi game is played against the AI
public class MultiAIManager
{
	public static MultiAIManager Instance = new MultiAIManager();

	public bool isMultiAIStart;

	public void Initialize()
	{
		isMultiAIStart = false;
	}
}
