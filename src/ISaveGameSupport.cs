/// <summary>
/// Contract for saved objects: Write and Read binary data, then InitializeAfterLoad.
/// </summary>
public interface ISaveGameSupport
{
    bool			CanWrite();
    void			Write(GameBinaryWriter writer);
    void			Read(GameBinaryReader reader);
	void			InitializeAfterLoad();
}
