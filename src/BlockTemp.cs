/// <summary>
/// Serializable record holding three doubles and two integer depths, depthV and depthH.
/// </summary>
[System.Serializable]
public class BlockTemp {
    public double[] value = new double[3];
    public int depthV;
    public int depthH;
}
