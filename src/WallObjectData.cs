/// <summary>
/// Stored record for one wall object, with its transform, colour and motion values.
/// </summary>
public class WallObjectData
{
    public int wallObjectId;
    public CustomVector3 position;
    public CustomVector3 scale;
    public CustomVector3 eulerAngles;
    public CustomVector3 color;
    public float speed;
    public float range;
}
