using Fabric;

/// <summary>
/// Interface for updating machine in a robust way that allows Mock implementations and reduces dependencies in code.
/// </summary>
public interface IMachineUpdater
{
	//-- Public Methods
	float GetCurrentTime();
	void SetPing(float ping);
	void FixedTick(float deltaTime);
	void Tick(float deltaTime);
	void OnEnable();
}
