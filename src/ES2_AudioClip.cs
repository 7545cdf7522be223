using UnityEngine;

[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type {
	/// <summary>
	/// The key identifies this type in saved data, so changing it stops files that are already
	/// saved from matching this reader.
	/// </summary>
	public ES2_AudioClip() : base(typeof(UnityEngine.AudioClip)){key = 25;}

	/// <summary>
	/// The version byte is read back as a count of properties, so it must equal the number of steps
	/// in Read: name, samples, channels, frequency, then data.
	/// </summary>
	public override void Write(object data, ES2Writer writer){
		AudioClip audioClip = (AudioClip)data;
		// write audio clip version
		writer.writer.Write( (byte) 5);

		// create sample buffer
		float[] samples = new float[audioClip.samples * audioClip.channels];

		// get samples
		audioClip.GetData(samples, 0);

		// write audio clip properties
		writer.writer.Write( audioClip.name );
		// The buffer above holds every channel's samples interleaved, so 44100 samples in 2
		// channels give 88200 floats.
		writer.writer.Write( audioClip.samples );
		writer.writer.Write( audioClip.channels );
		writer.writer.Write( audioClip.frequency );

		// write samples
		writer.Write( samples );
	}
	public override object Read(ES2Reader reader){
		AudioClip audioClip = null;

		string name = "";
		int samples = 0;
		int channels = 0;
		int frequency = 0;

		// read number of properties saved in this version
		int numberOfProperties = reader.reader.ReadByte();

		// A count below 5 never reaches case 4, so null is returned. A count above 5 stops at the
		// sixth property.
		for(int i = 0; i < numberOfProperties; i++){
			switch(i){
			case 0:
				// read name
				name = reader.reader.ReadString();
				break;
			case 1:
				// read samples
				samples = reader.reader.ReadInt32();
				break;
			case 2:
				// read channels
				channels = reader.reader.ReadInt32();
				break;
			case 3:
				// read frequency
				frequency = reader.reader.ReadInt32();
				break;
			case 4:
				// create audio clip
				audioClip = AudioClip.Create(name, samples, channels, frequency, false);

				// set audio samples
				audioClip.SetData( reader.ReadArray<float>( new ES2_float() ), 0);
				break;
			default:
				return audioClip;
			}
		} // for

		return audioClip;
	}
}
