/*
 * Holds a wave as an untyped list of SubWave entries; adding a unit code that is already present
 * only raises that entry's count, so AddSubWave keeps one entry per unit code.
 */
using System.Collections;

[System.Serializable]
public class Wave {
	public ArrayList subWaveList = new ArrayList();

	// returns the amount of unit types that will be spawned in this wave
	public int GetUnitTypeCount() {
		return subWaveList.Count;
	}

	public void AddSubWave(int unitCode, int count, float rate, float buff){
		if (HasUnitType (unitCode)) {
			// The existing entry keeps its own rate and buff; the new ones passed here are
			// ignored.
			this._AddCountToUnit (unitCode, count);
		} else {
			subWaveList.Add(new SubWave(unitCode, count, rate, buff));
		}
	}

	private void _AddCountToUnit(int unitCode, int amount) {
		foreach(SubWave subWave in this.subWaveList) {
			if(subWave.unit == unitCode) {
				subWave.count += amount;
			}
		}
	}

	public bool HasUnitType(int unitCode){
		foreach (SubWave subWave in subWaveList) {
			if (subWave.unit == unitCode) {
				return true;
			}
		}
		return false;
	}

}
