namespace Calnevan.HoroSchool.Progress
{

    public abstract class ProgressStorageMethod
    {
        public abstract void Save(PlayerProgress progress);

        // null when nothing has been kept yet
        public abstract PlayerProgress Load();
    }
}
