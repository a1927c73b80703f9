/*
 * Stone golem monster with no behaviour of its own. The alchemist's attacks are redirected to it
 * while it is active.
 */
using UnityEngine;

public class golemStone : monster 
{
	public golemStone()
	{
		
	}
}
