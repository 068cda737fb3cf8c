// Stand-in for the Anti-Cheat Toolkit's obscured types: the value is kept XOR-ed with a random key.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int key, hidden;

		public static implicit operator ObscuredInt(int value)
		{
			int key = Random.Shared.Next();
			return new ObscuredInt { key = key, hidden = value ^ key };
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.hidden ^ value.key;
		}

		public override string ToString()
		{
			return ((int)this).ToString();
		}
	}

	public class ObscuredString
	{
		char key;
		char[] hidden;

		public static implicit operator ObscuredString(string value)
		{
			char key = (char)Random.Shared.Next(1, char.MaxValue);
			return new ObscuredString { key = key, hidden = value?.Select(c => (char)(c ^ key)).ToArray() };
		}

		public static implicit operator string(ObscuredString value)
		{
			return new string(value.hidden.Select(c => (char)(c ^ value.key)).ToArray());
		}

		public override string ToString()
		{
			return this;
		}
	}
}
