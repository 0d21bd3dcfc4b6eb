/*
 * Colours this NPC's network indicator by swapping the renderer's material on every physics step,
 * reading the scr_NPCBehavior that InitReseauNPC assigns through Npc. Geek NPCs show three levels
 * based on their connection count, while other NPCs show good or bad and switch only when
 * IsConnected changes.
 */
using UnityEngine;

public class scr_ReseauNPC : MonoBehaviour 
{
	scr_NPCBehavior _npc;
	public Material reseauBad;
	public Material reseauMedium;
	public Material reseauGood;
	
	bool _previousStat;
	
	public int nbCall = 10;
	
	void FixedUpdate () 
	{
		
		if (_npc != null)
		{
			if (_npc.TypePNJ == scr_NPCBehavior.PNJType.GeekBlanc || _npc.TypePNJ == scr_NPCBehavior.PNJType.GeekNoir)
			{
				if (_npc.CurrentNbrConnection >= _npc.NbrMinConnection)
				{
					renderer.material = reseauGood;
				}
				if (_npc.CurrentNbrConnection > 0 && _npc.CurrentNbrConnection < _npc.NbrMinConnection)
				{
					renderer.material = reseauMedium;
				}
				
				if (_npc.CurrentNbrConnection <= 0)
				{
					renderer.material = reseauBad;
				}
			}
			else
			{
				// _previousStat starts false, so a disconnected non-geek NPC keeps the renderer's
				// starting material until it first connects.
				if (_npc.IsConnected && !_previousStat)
				{
					renderer.material = reseauGood;
					_previousStat = _npc.IsConnected;
				}
				if (!_npc.IsConnected && _previousStat)
				{
					renderer.material = reseauBad;
					_previousStat = _npc.IsConnected;
				}
			}
		}
	}
	
	public scr_NPCBehavior Npc
	{
		get { return _npc; }
		set { _npc = value; }
	}
}
