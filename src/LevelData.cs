/*
 * Holds the level's NBT compound, loaded from level.dat in a directory, from raw bytes, or from an
 * existing compound. Only the directory form can be saved back, because the other two constructors
 * leave the directory unset.
 */
using System.IO;

public class LevelData
{
    //The file basename that the NBTCompound is saved to
    public const string basename = "level.dat";

    public NBTCompound CompoundTag { get; }

    private readonly string fileDirectory;

    public LevelData(byte[] NBTFile)
    {
        CompoundTag = NBTHelper.Read(NBTFile);
    }

    public LevelData(string directory)
    {
        fileDirectory = directory;
        string filePath = GetFilePath();

        // A missing level.dat starts an empty compound, which the next Save writes out.
        if (File.Exists(filePath))
            CompoundTag = NBTHelper.Read(filePath);
        else
            CompoundTag = new NBTCompound();
    }

    public LevelData(NBTCompound compound)
    {
        CompoundTag = compound;
    }

    public void Save()
    {
        if(CanSave())
            NBTHelper.Write(CompoundTag, GetFilePath(), NBTCompressionType.zlib, "leveldata");
    }

    public bool CanSave()
    {
        return !string.IsNullOrEmpty(fileDirectory);
    }

    private string GetFilePath()
    {
        // Gives null when no directory is set; Save checks CanSave first and never writes in that
        // case.
        return !CanSave() ? null : Path.Combine(fileDirectory, basename);
    }

    //Returns a compoundTag that contains all data for the given registry type.
    public NBTCompound GetRegistryData(string regType)
    {
        return CompoundTag.Compound("registries").Compound(regType);
    }
}
