// Told by the terrain managers how far a world load has gone (0..1) and when it is done.
public interface IUpdateProgress
{
	void UpdateProgress(float progress);
	void Completed();
}
