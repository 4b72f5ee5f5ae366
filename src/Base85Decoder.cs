/// <summary>
/// An implementation of the Ascii85 decoding scheme described here: http://en.wikipedia.org/wiki/Ascii85
/// </summary>
internal static class Base85Decoder {
	/* Fields */
	private static readonly uint[] DecodePow85 = new uint[] { 52200625, 614125, 7225, 85, 1 };

	/* Methods */
	/// <summary>
	/// Decodes the specified Ascii85 string, turning it into byte array.
	/// </summary>
	/// <param name="value">The Ascii85 encoded input string.</param>
	/// <returns>The decoded bytes.</returns>
	public static byte[] Decode( string value ) {
		if( value == null )
			throw new System.Exception();

		// We only need four bytes per every five.
		using( System.IO.MemoryStream encodingIn = new System.IO.MemoryStream( value.Length * 4 / 5 ) ) {
			int index = 0;

			uint encodingGroup = 0;  // decoding group is 5 chars, hence a uint
			foreach( char c in value ) {
				if( c == 'z' && index == 0 ) {
					WriteTuple( encodingIn, encodingGroup, 0 );
					continue;
				}

				if( c < '!' || c > 'u' )
					throw new System.Exception();

				encodingGroup = checked( encodingGroup + DecodePow85[ index ] * ( uint )( c - '!' ) );

				index++;

				if( index == 5 ) {
					WriteTuple( encodingIn, encodingGroup, 0 );
					index = 0;
					encodingGroup = 0;
				}
			}
			if( index == 1 )  // A single extra char. At least two chars are needed to encoding one extra byte.
				throw new System.Exception();
			if( index > 1 ) {
				for( int i = index; i < 5; i++ )
					encodingGroup = checked( encodingGroup + ( 'u' - '!' ) * DecodePow85[ i ] );
				WriteTuple( encodingIn, encodingGroup, 5 - index );
			}

			return encodingIn.ToArray();
		}
	}

	/// <summary>
	/// Writes the bytes of a decoded group to the specified stream.
	/// </summary>
	/// <param name="stream">The stream to write the decoded output to.</param>
	/// <param name="tuple">four byte decoded tuple to write to the stream.</param>
	/// <param name="count">number of trailing bytes not to write to the stream.</param>
	private static void WriteTuple( System.IO.Stream stream, uint tuple, int count ) {
		stream.WriteByte( ( byte )( tuple >> 24 ) );
		if( count == 3 )
			return;
		stream.WriteByte( ( byte )( ( tuple >> 16 ) & 0x0000FF ) );
		if( count == 2 )
			return;
		stream.WriteByte( ( byte )( ( tuple >> 8 ) & 0x0000FF ) );
		if( count == 1 )
			return;
		stream.WriteByte( ( byte )( tuple & 0x0000FF ) );
	}
}
