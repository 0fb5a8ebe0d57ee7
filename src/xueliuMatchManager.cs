using UnityEngine;

/// <summary>
/// The match table: the same table as xueliuManager, with the exchange arrow under its own name.
/// </summary>
public class xueliuMatchManager : xueliuManager {
	public GameObject exchangecardArrow;

	public static new xueliuMatchManager Instance { get { return xueliuManager.Instance as xueliuMatchManager; } }
}
