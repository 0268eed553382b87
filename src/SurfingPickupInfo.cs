/*
 * Describes each surfing pickup type through parallel per-type tables indexed by the enum's
 * integer value: on-line flag, radius, color, coin value and point value. The constructor reads
 * one row of every table and passes color and radius to the base class. GetInfoSet builds one
 * instance per type in enum order.
 */
using UnityEngine;

public class SurfingPickupInfo : NoPickupInfo 
{
	/// <summary>
	/// Every per-type table below must hold exactly this many entries, one per Type value in
	/// declaration order, so a new type needs a row in each table.
	/// </summary>
	public const int kTYPE_COUNT = 12;
	
	public enum Type
	{
		kCoin = 0,
		kLargeCoin,
		kBoost,
		kPowerTurn,
		kFloater,
		kBarrel,
		kAir,
		kFloaterEnd,
		kFloaterCoin,
		kBarrelCoin,
		kFree,
		kCoinMissed
	};
	
	private bool mIsOnLine;
	private float mOfflinePercent; // determines how far off the line the pickup will be
	
	private int mCoinValue;
	private int mPointValue;
	
	private Type mType;
	
	private static readonly float kCoinR = 0.2f;
	private static readonly float kBonusR = 0.35f;
	
	// <summary>
	// False if the pickup should be offline
	// Determines what direction the pickups should be generated
	// </summary>
	private static readonly bool[] kIsOnLine = new bool[kTYPE_COUNT]
	{
		true,
		false,
		false,
		false,
		false,
		true,
		false,
		false,
		false,
        true,
        true,
		true		
	};
	
	public bool isOnLine
	{
		get { return mIsOnLine; }
	}
	
	public bool isBonus
	{
		get 
		{	
			// A value outside the listed cases falls through to false, the same result as the
			// plain coin types.
			switch(mType)
			{
				case Type.kCoin:
				case Type.kFloaterCoin:
				case Type.kBarrelCoin:
				case Type.kCoinMissed:
					return false;
				case Type.kLargeCoin:
				case Type.kBoost:
				case Type.kPowerTurn:
				case Type.kFloater:
				case Type.kBarrel:
				case Type.kAir:
				case Type.kFloaterEnd:
                case Type.kFree:
					return true;
			}
			
			return false;
		}
	}
	
	public Color color
	{
		get
		{
			return base.color;
		}
	}
	
	public float offlinePercent
	{
		get { return mOfflinePercent;}
	}
	
	public float radius
	{
		get
		{
			return base.radius;
		}
	}
	
	public int coins
	{
		get
		{
			return mCoinValue;
		}
	}
	
	public int points
	{
		get { return mPointValue; }
	}
	
	public Type type
	{
		get { return mType; }
	}
	
	public static readonly float[] kTypeRadius = new float[kTYPE_COUNT]
	{
		kCoinR,
		kBonusR,
		kBonusR,
		kBonusR,
		kBonusR,
		kBonusR,
		kBonusR,
		kBonusR,
		kCoinR,
		kCoinR,
		kBonusR,
		kCoinR
	};
	
	public static readonly Color[] kTypeColor = new Color[kTYPE_COUNT]
	{
		Color.green,
		Color.green,
		Color.red,
		Color.white,
		Color.cyan,
		Color.blue,
		Color.yellow,
		Color.cyan,
		Color.cyan,
		Color.blue,
		Color.yellow,
		Color.red
	};
	
	public static readonly int[] kCoinValue = new int[kTYPE_COUNT]
	{
		1,
		0,
		0,
		0,
		0,
		0,
		0,
		0,
		2,
		2,
		0,
		0
	};
	
	public static readonly int[] kPointValue = new int[kTYPE_COUNT]
	{
		10,
		10,
		100,
		1000,
		300,
		1000,
		1000,
		0,
		20,
		30,
		0,
		0
	};
	
	/// <summary>
	/// Example: kFloaterCoin (8) yields radius kCoinR, cyan, 2 coins and 20 points, and it is off
	/// the line. A value outside 0 to 11 throws in the base call before the body runs.
	/// </summary>
	public SurfingPickupInfo(Type inType) 
		: base(kTypeColor[(int)inType], kTypeRadius[(int)inType])
	{
		int type = (int)inType;
		
		mType = inType;
		mIsOnLine = kIsOnLine[type];
		mCoinValue = kCoinValue[type];
		mPointValue = kPointValue[type];
		
		// Only kBoost sits close to the line at 0.1; every other type uses 0.9.
		if(inType == Type.kBoost)
		{
			mOfflinePercent = 0.1f;
		}
		else
		{
			mOfflinePercent = 0.9f;
		}
	}
	
	/// <summary>
	/// Element i holds the info for Type i, so the array can be indexed by casting a Type to int.
	/// </summary>
	public static SurfingPickupInfo[] GetInfoSet()
	{
		SurfingPickupInfo[] infos = new SurfingPickupInfo[kTYPE_COUNT];
		
		for(int i=0; i<infos.Length; i++)
		{
			infos[i] = new SurfingPickupInfo((Type)i);
		}
		
		return (infos);
	}
}
