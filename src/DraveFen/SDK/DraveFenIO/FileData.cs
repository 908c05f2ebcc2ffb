/*
 * Groups the byte sections of a stored file, each held in its own RawItem, with a FileOffsets
 * object and the file's version and size.
 */
namespace DraveFen.SDK.DraveFenIO
{
    using System;

    [Serializable]
    internal class FileData
    {

        private int fileversion;
        private uint sizeinbytes;

        internal RawItem FileHeader;
        internal RawItem RawData;
        internal RawItem UserData;
        internal RawItem Signatures;
        internal RawItem Spare;
        internal RawItem Registers;
        internal FileOffsets FileOffsets;

        internal FileData()
        {
            sizeinbytes = 0;
            // Every section starts as an empty RawItem, so callers can append bytes without null
            // checks.
            FileHeader = new RawItem();
            RawData = new RawItem();
            UserData = new RawItem();
            Signatures = new RawItem();
            Spare = new RawItem();
            Registers = new RawItem();
            FileOffsets = new FileOffsets();
        }

        /// <summary>
        /// The constructor never sets this, so it reads 0 until assigned.
        /// </summary>
        internal int FileVersion
        {
            set { fileversion = value; }
            get { return fileversion; }
        }


        internal uint SizeInBytes
        {
            set { sizeinbytes = value; }
            get { return sizeinbytes; }
        }

    }
}
