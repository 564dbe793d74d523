/*
 * Stores a list of bitmaps in one binary file and reads it back. The file holds an Int32 count,
 * then, for each bitmap, an Int32 byte length followed by that many bytes of PNG data. Load reads
 * the fields in the same order in which Save writes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace LedControl
{
    internal static class MarqueeBitmapFile
    {
        public static void Save(string path, IList<Bitmap> bitmaps)
        {
            // File.Create overwrites any existing file. An empty list writes only a count of 0,
            // which Load turns back into an empty list.
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(bitmaps.Count);
                foreach (Bitmap bitmap in bitmaps)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        bitmap.Save(ms, ImageFormat.Png);
                        byte[] data = ms.ToArray();
                        writer.Write(data.Length);
                        writer.Write(data);
                    }
                }
            }
        }

        public static IList<Bitmap> Load(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                int count = reader.ReadInt32();
                IList<Bitmap> bitmaps = new List<Bitmap>();
                for (int i = 0; i < count; i++)
                {
                    int length = reader.ReadInt32();
                    byte[] data = reader.ReadBytes(length);
                    using (MemoryStream ms = new MemoryStream(data))
                    using (Bitmap loaded = new Bitmap(ms))
                    {
                        // Each image is copied into a new Bitmap so it stays usable after its
                        // MemoryStream and the bitmap decoded from it are disposed.
                        bitmaps.Add(new Bitmap(loaded));
                    }
                }
                return bitmaps;
            }
        }
    }
}
