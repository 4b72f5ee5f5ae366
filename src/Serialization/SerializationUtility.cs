/*
 * Enums that choose a compression type (BZip, GZip or None) and a serialization format (XML or
 * Binary).
 */
using System.Xml.Serialization;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace Serialization {
	public enum CompressionType
	{
		BZip,
		GZip,
		None
	}

	public enum SerializationType
	{
		XML,
		Binary
	}
}
