/// <summary>
/// Check returns true when the signal, cast to short, differs from the previous one, which starts
/// at -1.
/// </summary>
public class ChangeSignaller
{
	private short signalPrev = -1;

	private short signalCurr = -1;

	public bool Check(int signal)
	{
		signalCurr = (short)signal;
		if (signalCurr != signalPrev)
		{
			signalPrev = signalCurr;
			return true;
		}
		return false;
	}

	public void Reset()
	{
		signalPrev = signalCurr;
	}
}
