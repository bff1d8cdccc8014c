/*
 * Holds one car's upgrade levels and type. The typed constructor starts each level at 1, while the
 * parameterless one leaves the levels at 0 and the type at TYPE_1.
 */
using UnityEngine;

public class CarConfig 
{
	public enum Type
	{
		TYPE_1,
        TYPE_2,
        TYPE_3,
        TYPE_4,
        TYPE_5,
        TYPE_6,
        TYPE_7,
        TYPE_8,
        TYPE_9,
        TYPE_10
		
	}
	[SerializeField]
	public int engineLvl;
	[SerializeField]
	public int wheelsLvl;
	[SerializeField]
	public int suspensionLvl;
	[SerializeField]
	public int _4WDLvl;
	[SerializeField]
	public Type typeofCar;

	public CarConfig (Type type) {
		this.engineLvl = 1;
		this.wheelsLvl = 1;
		this.suspensionLvl = 1;
		this._4WDLvl = 1;
		typeofCar = type;
	}
    public CarConfig()
    {
    }
}
