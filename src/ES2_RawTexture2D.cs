using UnityEngine;

public sealed class ES2_RawTexture2D : ES2Type {
	/// <summary>
	/// This uses key 17 and the Texture2D type.
	/// </summary>
	public ES2_RawTexture2D() : base(typeof(UnityEngine.Texture2D)){key = 17;}

	/// <summary>
	/// The version byte is the property count that Read loops over: the data block, then filter,
	/// aniso, wrap and bias.
	/// </summary>
	public override void Write(object data, ES2Writer writer){
		Texture2D texture = (Texture2D) data;
		// write texture version
		writer.writer.Write( (byte)6 );

		// save texture size and format, then its bytes
		writer.writer.Write( texture.width );
		writer.writer.Write( texture.height );
		writer.writer.Write( (int)texture.format );
		writer.writer.Write( texture.mipmapCount > 1 );
		// The length depends on size, format and mipmaps. For example, a 4x4 RGBA32 texture with
		// no mipmaps holds 4*4*4 = 64 bytes.
		byte[] rawTextureData = texture.GetRawTextureData();
		writer.writer.Write(rawTextureData.Length);
		writer.writer.Write(rawTextureData);

		// write texture data
		writer.writer.Write( (int)texture.filterMode );
		writer.writer.Write( texture.anisoLevel );
		writer.writer.Write( (int)texture.wrapMode );
		writer.writer.Write( texture.mipMapBias );
	}
	
	public override object Read(ES2Reader reader){
		// The texture starts at 0x0 and gets its real size and format from case 0.
		Texture2D instance = new Texture2D(0,0);
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object obj){
		Texture2D texture = (Texture2D) obj;

		// read how many properties this texture has been written with
		int numberOfProperties = reader.reader.ReadByte();

		// Each case must read the same fields, in the same order, as the matching part of Write.
		for(int i = 0; i < numberOfProperties; i++){
			switch(i){
			case 0:
				// read texture size and format, then its bytes
				texture.Resize( reader.reader.ReadInt32(), reader.reader.ReadInt32(), (TextureFormat)reader.reader.ReadInt32(), reader.reader.ReadBoolean() );
				// The byte count is read first, and then exactly that many bytes, matching the
				// length prefix written by Write.
				byte[] bytes = reader.reader.ReadBytes( reader.reader.ReadInt32() );
				// load into texture
				texture.LoadRawTextureData(bytes);
				// apply loaded bytes
				texture.Apply();
				break;
			case 1:
				texture.filterMode = (FilterMode)reader.reader.ReadInt32();
				break;
			case 2:
				texture.anisoLevel = reader.reader.ReadInt32();
				break;
			case 3:
				texture.wrapMode = (TextureWrapMode)reader.reader.ReadInt32();
				break;
			case 4:
				texture.mipMapBias = reader.reader.ReadSingle();
				break;
			default:
				return;
			}
		}
	}

}
