using UnityEngine;

/// <summary>
/// Shows the effect _effect (prefab "Effect" + id of the Effects pack) on each target for _time
/// seconds. A target is a player's descriptor id; 0 is the ball, any other the court. An effect on
/// the ball is its child "Effect&lt;id&gt;", which a basket leaves behind.
/// </summary>
public class effectManager
{
	public static void doEffect(EffectGC.type _type, int _effect, int[] _targets, float _time) {
		foreach (int target in _targets) {
			Transform parent = target == 0 ? BasketCourt.ball.transform : MatchManager.instance.transform;
			foreach (BasketPlayer player in MatchManager.instance.players)
				if (target != 0 && player != null && player.descriptor.id == target)
					parent = player.transform;
			AssetBundle pack = StreamingDaemon.getPackFile("Effects");
			Object prefab = pack != null ? pack.Load("Effect" + _effect, typeof(GameObject)) : null;
			GameObject go = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject();
			go.name = "Effect" + _effect;
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.AddComponent<EffectGC>().time = _time;
		}
	}
}
