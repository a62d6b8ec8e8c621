/// <summary>
/// Same shape as the namespaced IStoreRequest but declared globally: Execute and Destroy.
/// </summary>
public interface IStoreRequest 
{
	void Destroy();
    void Execute();
}
