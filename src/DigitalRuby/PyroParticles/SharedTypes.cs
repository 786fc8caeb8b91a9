using System;
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
	[System.Serializable]
	public struct RangeOfIntegers
	{
		public int Minimum;
		public int Maximum;
	}

	[System.Serializable]
	public struct RangeOfFloats
	{
		public float Minimum;
		public float Maximum;
	}

	public delegate void FireProjectileCollisionDelegate(FireProjectileScript script, Vector3 pos);

	public interface ICollisionHandler
	{
		void HandleCollision(GameObject obj, Collision c);
	}

	/// <summary>
	/// Delegate for meteor swarm collision, can be used to do things when a meteor in a meteor swarm crashes into something
	/// </summary>
	/// <param name="script">Meteor swarm script</param>
	/// <param name="meteor">Meteor that crashed into something</param>
	public delegate void MeteorSwarmCollisionDelegate(MeteorSwarmScript script, GameObject meteor);
}
