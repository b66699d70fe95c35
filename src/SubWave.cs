/// <summary>
/// One unit type's entry in a wave: unit code, how many to spawn, seconds between spawns, and a
/// buff defaulting to 1.0; the two-argument constructor leaves rate at 0.
/// </summary>
[System.Serializable]
public class SubWave {
	public int unit;
	public int count;
	public float rate;
	public float buff = 1.0f;

	public SubWave(int unit, int count, float rate) {
		this.unit = unit;
		this.count = count;
		this.rate = rate;
	}

	public SubWave(int unit, int count, float rate, float buff) {
		this.unit = unit;
		this.count = count;
		this.rate = rate;
		this.buff = buff;
	}

	public SubWave(int unit, int count) {
		this.unit = unit;
		this.count = count;
	}
}
