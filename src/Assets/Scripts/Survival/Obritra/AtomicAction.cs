/*
 * Every logged action carries a time attribute and an x/z position. The XmlInclude list lets
 * XmlSerializer read and write all thirteen subtypes through this base; a subtype missing from it
 * can't be serialized that way.
 */
using System;
using System.Xml.Serialization;

namespace Survival.Obritra
{
	// One thing the player did, logged for the quests
	[XmlInclude(typeof(AtomicGet))]
	[XmlInclude(typeof(AtomicSpend))]
	[XmlInclude(typeof(AtomicUse))]
	[XmlInclude(typeof(AtomicDrop))]
	[XmlInclude(typeof(AtomicDestruction))]
	[XmlInclude(typeof(AtomicAccustom))]
	[XmlInclude(typeof(AtomicCallPet))]
	[XmlInclude(typeof(AtomicResurrect))]
	[XmlInclude(typeof(AtomicButton))]
	[XmlInclude(typeof(AtomicImplement))]
	[XmlInclude(typeof(AtomicEnter))]
	[XmlInclude(typeof(AtomicExit))]
	[XmlInclude(typeof(AtomicDeath))]
	public abstract class AtomicAction
	{
		[XmlAttribute("time")]
		public DateTime Time;

		[XmlElement("position")]
		public Coordinate Position;
	}
}
