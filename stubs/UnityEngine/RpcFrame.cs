// Stand-in for the engine's legacy network wire format, shared with the battle server stand-in: a remote call as its argument count, its method name and its arguments, each an int or a string behind a tag byte.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    internal static class RpcFrame
    {
        private const byte IntTag = 1;
        private const byte StringTag = 2;

        public static void Write(Stream stream, string name, object[] args)
        {
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                writer.Write((byte)args.Length);
                writer.Write(name);
                foreach (object arg in args)
                {
                    if (arg is int)
                    {
                        writer.Write(IntTag);
                        writer.Write((int)arg);
                    }
                    else if (arg is string)
                    {
                        writer.Write(StringTag);
                        writer.Write((string)arg);
                    }
                    else
                    {
                        throw new ArgumentException("A remote call takes ints and strings, not " + arg + ".");
                    }
                }
            }
            stream.Flush();
        }

        public static object[] Read(Stream stream)
        {
            int count = stream.ReadByte();
            if (count < 0)
            {
                return null;
            }
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                object[] frame = new object[count + 1];
                frame[0] = reader.ReadString();
                for (int i = 1; i <= count; i++)
                {
                    byte tag = reader.ReadByte();
                    if (tag == IntTag)
                    {
                        frame[i] = reader.ReadInt32();
                    }
                    else if (tag == StringTag)
                    {
                        frame[i] = reader.ReadString();
                    }
                    else
                    {
                        throw new InvalidDataException("Unknown argument tag " + tag + " in a remote call.");
                    }
                }
                return frame;
            }
        }
    }
}
