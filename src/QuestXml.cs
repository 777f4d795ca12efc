/*
 * Maps quest definition XML onto a tree of plain classes that XmlSerializer fills in, with the
 * root element "quest" becoming a QuestXml. Each polymorphic array picks its subclass from the
 * element name, so a new tag needs both a subclass and an XmlElement entry on the array that
 * should accept it. Most node classes pair a copy constructor with an overridden Clone to
 * deep-copy their children. They also expose a Create factory that turns parsed data into a
 * runtime object: NodeDrawable subclasses yield a QuestDrawable, NodeOption subclasses a
 * QuestOptionNode, and Step subclasses hand themselves to the Quest or to a static step factory.
 * Field initializers give the value used when an attribute is absent, while DefaultValue only
 * tells the serializer which values it may leave out when writing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;

[Serializable()]
[System.Xml.Serialization.XmlRoot("quest")]
public class QuestXml
{
    [XmlAttribute]
    public string npc;
    [XmlAttribute]
    public string title;
    /// <summary>
    /// Every "complete" child of the root element lands in this array, in document order.
    /// </summary>
    [XmlElement("complete")]
    public Complete[] completes;
    /// <summary>
    /// daily and nojournal are typed as the bare Node, which has no fields, so whether the element
    /// is present (non-null) is all they can carry.
    /// </summary>
    [XmlElement]
    public Node daily;
    [XmlElement]
    public Node nojournal;
    /// <summary>
    /// Element order in the file becomes array order. Each of the six tag names creates the
    /// matching Step subclass, and plain "step" gives a Step whose Create defers to
    /// Quest.CreateStep.
    /// </summary>
    [XmlElement("step", typeof(Step))]
    [XmlElement("consumestep", typeof(ConsumeStep))]
    [XmlElement("collectstep", typeof(CollectStep))]
    [XmlElement("removestep", typeof(RemoveStep))]
    [XmlElement("craftstep", typeof(CraftStep))]
    [XmlElement("killstep", typeof(KillStep))]
	public Step[] steps;

	[Serializable()]
    public class Node
    {
		public virtual Node Clone()
		{
			return new Node();
		}
    }

    [Serializable()]
    public class NodeDrawable : Node
    {
		public override Node Clone()
		{
			return new NodeDrawable();
		}

		/// <summary>
		/// sheet defaults to SheetTitle.UI; among the overrides here only Label, LabelInfo and Row
		/// forward it, while the rest ignore both sheet and quest or pass only quest.
		/// </summary>
		public virtual QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			throw new Exception("Create unsupported");
		}
    }

    [Serializable()]
    public class NodeOption : Node
    {
        [XmlElement]
		public Node inverse;

		/// <summary>
		/// XmlSerializer builds objects through a public parameterless constructor, and declaring
		/// any other constructor removes the implicit one. That is why each class here with a copy
		/// constructor also declares an empty one.
		/// </summary>
		public NodeOption()
		{
		}

		/// <summary>
		/// inverse is cloned only when present, so a null stays null; Clone dispatches virtually on
		/// the child's own type.
		/// </summary>
		public NodeOption(NodeOption node)
		{
			if(node.inverse != null)
				inverse = node.inverse.Clone();
		}

		public override Node Clone()
        {
			return new NodeOption(this);
        }

		/// <summary>
		/// Throws unless overridden, so a NodeOption subclass without its own Create fails when the
		/// quest builds it.
		/// </summary>
		public virtual QuestOptionNode Create(Quest quest)
		{
			throw new Exception("Create unsupported");
		}
    }

    [Serializable()]
    public class Dialog : Node
    {
        [XmlText]
        public string text;
        [XmlAttribute]
        [DefaultValue("N")]
        public string lang = "N";
    }

    [Serializable()]
    public class DialogOptions : Dialog
    {
        [XmlElement]
        public Append append;
        [XmlElement]
        public Replace replace;
    }

    [Serializable()]
    public class Intro : DialogOptions
    {
    }

    /// <summary>
    /// Adds an optional intro child typed as the bare Node.
    /// </summary>
    [Serializable()]
    public class Desc : DialogOptions
    {
        [XmlElement("intro")]
        public Node intro;
    }

    [Serializable()]
    public class Finish : DialogOptions
    {
    }

    [Serializable()]
    public class Lerp
    {
        [XmlAttribute]
        [DefaultValue(true)]
        public bool loop = true;
        [XmlAttribute]
        [DefaultValue(true)]
        public bool reverse = true;
        [XmlAttribute]
        [DefaultValue(1f)]
        public float speed = 1f;
        [XmlAttribute]
        [DefaultValue(0f)]
        public float start = 0f;
        [XmlAttribute]
        [DefaultValue(0f)]
        public float wait = 0;
        [XmlElement]
        public Transform from;
        [XmlElement]
        public Transform to;

		public Lerp()
		{
		}

		public Lerp(Lerp lerp)
		{
			loop = lerp.loop;
			reverse = lerp.reverse;
			speed = lerp.speed;
			start = lerp.start;
			wait = lerp.wait;
			// Transform.Clone returns Node, so the "as Transform" cast restores the type; a null
			// endpoint stays null.
			from = lerp.from != null ? lerp.from.Clone() as Transform : null;
			to = lerp.to != null ? lerp.to.Clone() as Transform : null;
		}

		public Lerp Clone()
		{
			return new Lerp(this);
		}
    }

    [Serializable()]
    public class Position
    {
        [XmlAttribute]
        [DefaultValue(0)]
        public float x;
        [XmlAttribute]
        [DefaultValue(0)]
        public float y;
        [XmlAttribute]
        [DefaultValue(0)]
        public float z;

		public Position()
		{
		}

		public Position(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Builds a new instance from the three floats, so the copy shares no reference with the
		/// source.
		/// </summary>
		public Position Clone()
		{
			return new Position(x, y, z);
		}
    }

    [Serializable()]
    public class Rotation
    {
        [XmlAttribute]
        [DefaultValue(0)]
        public float angle;

		public Rotation()
		{
		}

		public Rotation(float angle)
		{
			this.angle = angle;
		}

		public Rotation Clone()
		{
			return new Rotation(angle);
		}
    }

    [Serializable()]
    public class Scale
    {
        [XmlAttribute]
        [DefaultValue(1)]
        public float x = 1;
        [XmlAttribute]
        [DefaultValue(1)]
        public float y = 1;

		public Scale()
		{
		}

		public Scale(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public Scale Clone()
		{
			return new Scale(x, y);
		}
    }

    [Serializable()]
    public class Transform : NodeDrawable
    {
        [XmlAttribute]
        [DefaultValue("Quest")]
        public string location = "Quest";
        [XmlElement]
        public Position position;
        [XmlElement]
        public Rotation rotation;
        [XmlElement]
        public Scale scale;
        [XmlElement]
        public Lerp lerp;
        [XmlElement]
        public Node persist;

		public Transform(){}

		/// <summary>
		/// Each optional child is cloned only when present, so null stays null; persist goes
		/// through the virtual Node.Clone and keeps its subclass.
		/// </summary>
		public Transform(Transform trans)
		{
			location = string.Copy(trans.location);
			if(trans.position != null)
				position = trans.position.Clone();
			if(trans.rotation != null)
				rotation = trans.rotation.Clone();
			if(trans.scale != null)
				scale = trans.scale.Clone();
			if(trans.lerp != null)
				lerp = trans.lerp.Clone();
			if(trans.persist != null)
				persist = trans.persist.Clone();
		}

		public override Node Clone()
        {
			return new Transform(this);
        }
    }

    [Serializable()]
    public class Color
    {
        [XmlAttribute]
		[DefaultValue(null)]
        public string name;
        [XmlAttribute]
        [DefaultValue(1)]
        public float r = 1f;
        [XmlAttribute]
        [DefaultValue(1)]
        public float g = 1f;
        [XmlAttribute]
        [DefaultValue(1)]
        public float b = 1f;
        [XmlAttribute]
        [DefaultValue(1)]
        public float a = 1f;

		public Color(){}

		/// <summary>
		/// name is copied only when non-empty, so an empty name becomes null; ToColor and ToString
		/// treat both cases the same way.
		/// </summary>
		public Color(Color color)
		{
			if(!string.IsNullOrEmpty(color.name))
				name = string.Copy(color.name);
			r = color.r;
			g = color.g;
			b = color.b;
			a = color.a;
		}

		/// <summary>
		/// Leaves name null, so ToColor uses these components.
		/// </summary>
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.b = b;
			this.g = g;
			this.a = a;
		}

		/// <summary>
		/// Leaves r, g, b, a at 1; ToColor ignores them whenever name is non-empty.
		/// </summary>
		public Color(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// A non-empty name wins and goes to Helper.ParseColor, with the components ignored.
		/// Otherwise, for example, name null and r=0.5, g=b=a=1 gives UnityEngine.Color(0.5, 1, 1,
		/// 1).
		/// </summary>
		public UnityEngine.Color ToColor()
		{
			if(!string.IsNullOrEmpty(name))
				return Helper.ParseColor(name);
			return new UnityEngine.Color (r, g, b, a);
		}
        
		public Color Clone()
		{
			return new Color(this);
		}

		public override string ToString()
		{
			if(!string.IsNullOrEmpty(name))
				return name;
			// With no name this yields, for r=0.5 and g=b=a=1, "R: 0.5  G: 1  B: 1  A: 1", with
			// two spaces between parts.
			return string.Format("R: {0}  G: {1}  B: {2}  A: {3}", r, g, b, a);
		}
    }

    [Serializable()]
    public class Image : Transform
    {
        [XmlAttribute]
        [DefaultValue("GUI")]
        public string atlas = "GUI";
        [XmlAttribute]
        public string sprite;
        [XmlElement]
        public Color color = new Color();
        [XmlAttribute]
        [DefaultValue("Center")]
        public string pivot = "Center";

		public Image(){}

		/// <summary>
		/// The base constructor copies the Transform fields first, then this adds atlas, sprite,
		/// pivot and a cloned color.
		/// </summary>
		public Image(Image image) : base(image)
		{
			atlas = string.Copy(image.atlas);
			sprite = string.Copy(image.sprite);
			pivot = string.Copy(image.pivot);
			color = image.color.Clone ();
		}

		public override Node Clone()
		{
			return new Image(this);
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestImage(this);
		}
    }

    [Serializable()]
    public class Label : Transform
    {
        [XmlText]
        public string text;
        [XmlAttribute]
        [DefaultValue("N")]
        public string lang = "N";
        [XmlAttribute]
        [DefaultValue("TopLeft")]
        public string pivot = "TopLeft";

		public Label(){}

		public Label(Label label) : base(label)
		{
			text = string.Copy(label.text);
			lang = string.Copy(label.lang);
			pivot = string.Copy(label.pivot);
		}

		public override Node Clone()
		{
			return new Label(this);
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestLabel(this, sheet);
		}
    }

    [Serializable()]
    public class Item : Transform
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        [DefaultValue(0)]
        public int data;
        [XmlAttribute]
        [DefaultValue(1)]
        public int count = 1;
        [XmlElement]
        public Color color = new Color();

		public Item(){}

		/// <summary>
		/// name is copied only when non-empty; after the Transform fields, data and count are
		/// copied by value and color is cloned.
		/// </summary>
		public Item(Item item) : base(item)
		{
			if(!string.IsNullOrEmpty(item.name))
				name = string.Copy(item.name);
			data = item.data;
			count = item.count;
			color = item.color.Clone();
		}

		public override Node Clone()
		{
			return new Item(this);
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestItem(this);
		}
    }

    [Serializable()]
    public class Recipe : Transform
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        [DefaultValue("Table")]
        public string type = "Table";

		public Recipe(){}

		public Recipe(Recipe recipe) : base(recipe)
		{
			name = string.Copy(recipe.name);
			type = string.Copy(recipe.type);
		}

		/// <summary>
		/// Does not chain to the Transform copy constructor, so location stays "Quest" and
		/// position, rotation, scale, lerp and persist stay null.
		/// </summary>
		public Recipe(string name, string type)
		{
			this.name = name;
			this.type = type;
		}

		public override Node Clone()
		{
			return new Recipe(this);
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestRecipe(this);
		}
    }

    [Serializable()]
    public class Fade : NodeDrawable
    {
        [XmlAttribute]
        [DefaultValue(0)]
        public float start;
        [XmlAttribute]
        [DefaultValue(0)]
        public float delay;
        [XmlAttribute]
        [DefaultValue(0)]
        public float reverse;
        [XmlElement]
        public Color color = new Color(0, 0, 0, 1);

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestFade(this);
		}
    }

    [Serializable()]
    public class Action : NodeOption
    {
        [XmlElement]
        public Node ignore;
        [XmlElement]
        public Node reset;

		public Action()
		{
		}

		/// <summary>
		/// Chains to NodeOption(NodeOption), which copies inverse.
		/// </summary>
		public Action(Action action) : base(action)
		{
			if(action.ignore != null)
				ignore = action.ignore.Clone();
			if(action.reset != null)
				reset = action.reset.Clone();
		}

		public override Node Clone()
		{
			return new Action(this);
		}
    }

    [Serializable()]
    public class Collect : Action
    {
        [XmlAttribute]
		[DefaultValue(null)]
        public string item;
        [XmlAttribute]
        [DefaultValue(0)]
        public int data;
        [XmlAttribute]
        [DefaultValue(1)]
        public int count = 1;

		public Collect()
		{
		}

		public Collect(Collect collect) : base(collect)
		{
			// The base chain has already copied inverse, ignore and reset; item is copied only
			// when non-empty.
			if(!string.IsNullOrEmpty(collect.item))
				item = string.Copy(collect.item);
			data = collect.data;
			count = collect.count;
		}

		/// <summary>
		/// Chains to the parameterless Action constructor, so inverse, ignore and reset stay null.
		/// </summary>
		public Collect(string item, int data, int count)
		{
			this.item = item;
			this.data = data;
			this.count = count;
		}

		public override Node Clone()
		{
			return new Collect(this);
		}

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestCollect(this, quest);
		}
    }

    [Serializable()]
    public class Remove : Collect
    {
		public Remove()
		{
		}

		public Remove(Remove remove) : base(remove)
		{
		}

		public override Node Clone()
		{
			return new Remove(this);
		}

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestRemove(this, quest);
		}
    }

    [Serializable()]
    public class Reward : Collect
    {
        [XmlAttribute]
        [DefaultValue(0)]
        public int exp;
        [XmlAttribute]
		[DefaultValue(null)]
        public string recipe;
        [XmlAttribute]
        [DefaultValue("Table")]
        public string type = "Table";

		public Reward()
		{
		}

		/// <summary>
		/// type follows recipe: it is kept only alongside a non-empty recipe and otherwise set to
		/// null. A reward with recipe null and type "Table" clones to recipe null, type null.
		/// </summary>
		public Reward(Reward reward) : base(reward)
		{
			exp = reward.exp;
			if(!string.IsNullOrEmpty(reward.recipe))
			{
				recipe = string.Copy(reward.recipe);
				type = string.Copy(reward.type);
			} else
				type = null;
		}

		public override Node Clone()
		{
			return new Reward(this);
		}

		/// <summary>
		/// Goes through the static QuestReward.Create rather than a constructor.
		/// </summary>
		public override QuestOptionNode Create(Quest quest)
		{
			return QuestReward.Create(this, quest);
		}
    }

    [Serializable()]
    public class Kill : Action
    {
        [XmlAttribute]
        public string enemy;
        [XmlAttribute]
        [DefaultValue(1)]
        public int count = 1;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestKill (this, quest);
		}
    }

    [Serializable()]
    public class Place : Collect
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestPlace(this, quest);
		}
    }

	[Serializable()]
	public class BreakBlock : Action
	{
		[XmlAttribute]
		[DefaultValue("Any")]
		public string type = "Any";

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestBreakBlock (this, quest);
		}
	}

    [Serializable()]
    public class Delay : Action
    {
        [XmlAttribute]
        public float secs;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestDelay (this, quest);
		}
    }

    [Serializable()]
    public class Speak : Action
    {
        [XmlAttribute]
        public string npc;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestSpeak (this, quest);
		}
    }

    [Serializable()]
    public class Consume : Collect
    {
        [XmlAttribute]
        [DefaultValue("Player")]
        public string target = "Player";

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestConsume (this, quest);
		}
    }

    [Serializable()]
    public class ClearMobs : NodeOption
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestClearMobs();
		}
    }

    [Serializable()]
    public class SpawnMobs : NodeOption
    {
        [XmlAttribute]
        [DefaultValue(true)]
        public bool value = true;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestSpawnMobs(this);
		}
    }

    [Serializable()]
    public class ExistMobs : NodeOption
    {
        [XmlAttribute]
        [DefaultValue(null)]
        public string name;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestExistMobs(this);
		}
    }

    [Serializable()]
    public class Death : NodeOption
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestDeath();
		}
    }

    [Serializable()]
    public class Spawn : NodeOption
    {
        [XmlAttribute]
        public string mob;
        [XmlAttribute]
        [DefaultValue(2f)]
        public float distance = 2;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestSpawn(this);
		}
    }

    [Serializable()]
    public class Movement : Action
    {
        [XmlAttribute]
        [DefaultValue("Any")]
        public string direction = "Any";
    }

    [Serializable()]
    public class Look : Movement
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestLook(this, quest);
		}
    }

    [Serializable()]
    public class Walk : Movement
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestWalk(this, quest);
		}
    }

    [Serializable()]
    public class Jump : Action
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestJump(this, quest);
		}
    }

	[Serializable()]
	public class Mount : Action
	{
		[XmlAttribute]
		[DefaultValue("Any")]
		public string type = "Any";

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestMount(this, quest);
		}
	}

    [Serializable()]
    public class DisableMovement : NodeOption
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestDisableMovement();
		}
    }

    /// <summary>
    /// Both attributes default to 1, so an omitted attribute reads as 1.
    /// </summary>
    [Serializable()]
    public class Store : NodeOption
    {
        /// <summary>
        /// Both bounds fall back to 1 through the field initializers when the XML leaves them out.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(1f)]
        public float min = 1f;
        [XmlAttribute]
        [DefaultValue(1f)]
        public float max = 1f;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestStore(this);
		}
    }

    [Serializable()]
    public class Reference : Action
    {
        [XmlAttribute]
        public string id;
    }

    [Serializable()]
    public class Click : Reference
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestClick(this, quest);
		}
    }

    [Serializable()]
    public class Window : Reference
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestWindow(this, quest);
		}
    }

    [Serializable()]
    public class Complete : Action
    {
        [XmlAttribute]
        public string quest;
        [XmlAttribute]
        public int level;
        [XmlAttribute]
        public string item;
        [XmlAttribute]
        [DefaultValue(0)]
        public int data;
        [XmlAttribute]
        [DefaultValue(1)]
        public int count = 1;
        [XmlAttribute]
        [DefaultValue("#end")]
        public string step = "#end";

		/// <summary>
		/// The Quest parameter hides the string field of the same name, so QuestComplete.Create
		/// receives the running Quest, and the quest name travels on this node.
		/// </summary>
		public override QuestOptionNode Create(Quest quest)
		{
			return QuestComplete.Create(this, quest);
		}
    }

	[Serializable()]
	public class Pet : Action
	{
		[XmlAttribute]
		public string name;
		[XmlAttribute]
		public int level;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestPetLevel(this, quest);
		}
	}

    [Serializable()]
    public class Start : Action
    {
        /// <summary>
        /// Inside Create the Quest parameter hides this field; QuestStart gets only the node and
        /// reads the name from it.
        /// </summary>
        [XmlAttribute]
        public string quest;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestStart(this);
		}
    }

    [Serializable()]
    public class Craft : Action
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        [DefaultValue("Table")]
        public string type = "Table";
        [XmlAttribute]
        [DefaultValue(1)]
        public int count = 1;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestCraft(this, quest);
		}
    }

    [Serializable()]
    public class Journal : NodeOption
    {
		/// <summary>
		/// The only field-less NodeOption here whose Create passes the Quest on.
		/// </summary>
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestJournal(quest);
		}
    }

    [Serializable()]
    public class Close : NodeOption
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestClose();
		}
    }

    [Serializable()]
    public class Attention : NodeOption
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestAttention();
		}
    }

    [Serializable()]
    public class Notify : NodeOption
    {
        /// <summary>
        /// text is taken from the element's inner text.
        /// </summary>
        [XmlText]
        public string text;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestNotify(this);
		}
    }

    [Serializable()]
    public class Function : NodeOption
    {
        [XmlAttribute]
        public string obj;
        [XmlAttribute]
        public string call;

		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestFunction(this);
		}
    }

    [Serializable()]
    public class Teleport : NodeOption
    {
		public override QuestOptionNode Create(Quest quest)
		{
			return new QuestTeleport();
		}
    }

    [Serializable()]
    public class Option
    {
        [XmlAttribute]
        public string text;
        [XmlAttribute]
        public string to;
        [XmlAttribute]
        public string auto;
        [XmlAttribute]
        public string fail;
        [XmlAttribute]
        [DefaultValue(0f)]
        public float start = 0f;
        [XmlAttribute]
        [DefaultValue(0f)]
        public float end = 0f;
        [XmlAttribute]
        [DefaultValue(.1f)]
        public float check = .1f;
        /// <summary>
        /// Thirty-one tag names map here, in document order. The tag "disablemove" maps to
        /// DisableMovement, and "complete" yields the same Complete class that the root's completes
        /// array holds.
        /// </summary>
        [XmlElement("craft", typeof(Craft))]
        [XmlElement("mount", typeof(Mount))]
        [XmlElement("reward", typeof(Reward))]
        [XmlElement("existmobs", typeof(ExistMobs))]
        [XmlElement("window", typeof(Window))]
        [XmlElement("spawn", typeof(Spawn))]
        [XmlElement("place", typeof(Place))]
        [XmlElement("delay", typeof(Delay))]
        [XmlElement("kill", typeof(Kill))]
        [XmlElement("remove", typeof(Remove))]
        [XmlElement("collect", typeof(Collect))]
        [XmlElement("look", typeof(Look))]
        [XmlElement("attention", typeof(Attention))]
        [XmlElement("close", typeof(Close))]
        [XmlElement("journal", typeof(Journal))]
        [XmlElement("disablemove", typeof(DisableMovement))]
        [XmlElement("store", typeof(Store))]
        [XmlElement("walk", typeof(Walk))]
        [XmlElement("jump", typeof(Jump))]
        [XmlElement("breakblock", typeof(BreakBlock))]
        [XmlElement("teleport", typeof(Teleport))]
        [XmlElement("speak", typeof(Speak))]
        [XmlElement("complete", typeof(Complete))]
        [XmlElement("spawnmobs", typeof(SpawnMobs))]
        [XmlElement("start", typeof(Start))]
        [XmlElement("notify", typeof(Notify))]
        [XmlElement("clearmobs", typeof(ClearMobs))]
        [XmlElement("pet", typeof(Pet))]
        [XmlElement("death", typeof(Death))]
        [XmlElement("click", typeof(Click))]
        [XmlElement("function", typeof(Function))]
		public NodeOption[] nodes;
    }

	[Serializable()]
	public class Row : StepDrawable
	{
        [XmlAttribute]
        [DefaultValue("Left")]
		public string align = "Left";

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestDrawableRow(this, sheet);
		}
	}

	[Serializable()]
	public class RewardDrawable : NodeDrawable
	{
        [XmlElement("reward", typeof(Reward))]
        [XmlElement("row", typeof(RewardDrawable))]
        public Node[] nodes;

		public RewardDrawable()
		{
		}

		public RewardDrawable(RewardDrawable reward)
		{
			// The copy shares the source's nodes array; no entry is cloned.
			nodes = reward.nodes;
		}

		/// <summary>
		/// Flattens nested rows depth-first in document order. For [reward A, row [reward B, reward
		/// C], reward D] it returns [A, B, C, D], and an empty nodes array gives an empty list.
		/// </summary>
		public List<Reward> FindRewards()
		{
			List<Reward> l = new List<Reward>();
			foreach(Node n in nodes)
			{
				if(n is Reward)
					l.Add(n as Reward);
				else if(n is RewardDrawable)
					l.AddRange((n as RewardDrawable).FindRewards());
			}
			return l;
		}

		public override Node Clone()
		{
			return new RewardDrawable(this);
		}
	}

	[Serializable()]
	public class RewardDisplay : RewardDrawable
	{
        [XmlAttribute]
        [DefaultValue("Quest")]
        public string location = "Quest";
        [XmlAttribute]
        [DefaultValue("Award")]
        public string type = "Award";

		public RewardDisplay()
		{
		}

		public RewardDisplay(RewardDisplay reward) : base(reward)
		{
			location = string.Copy (reward.location);
			type = string.Copy(reward.type);
		}

		public override Node Clone()
		{
			return new RewardDisplay(this);
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestRewardDisplay(this);
		}
	}

	[Serializable()]
	public class CollectInfo : NodeDrawable
	{
		[XmlAttribute]
		[DefaultValue(null)]
		public string item;
		[XmlAttribute]
		[DefaultValue(0)]
		public int data;
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		public CollectInfo()
		{
		}

		public CollectInfo(CollectInfo collect)
		{
			if(!string.IsNullOrEmpty(collect.item))
				item = string.Copy(collect.item);
			data = collect.data;
			count = collect.count;
		}

		/// <summary>
		/// Takes any Collect subclass (Remove, Reward, Place, Consume) and copies only item, data
		/// and count; item is copied only when non-empty.
		/// </summary>
		public CollectInfo(Collect collect)
		{
			if(!string.IsNullOrEmpty(collect.item))
				item = string.Copy(collect.item);
			data = collect.data;
			count = collect.count;
		}

		public CollectInfo(string item, int data, int count)
		{
			this.item = item;
			this.data = data;
			this.count = count;
		}

		public override Node Clone()
		{
			return new CollectInfo(this);
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoCollect(this);
		}

		/// <summary>
		/// Builds one info per element at the same index; an empty input gives an empty array.
		/// </summary>
		public static CollectInfo[] Convert(Collect[] collects)
		{
			CollectInfo[] infos = new CollectInfo[collects.Length];
			for(int i=0; i < collects.Length; i++)
				infos[i] = new CollectInfo(collects[i]);
			return infos;
		}
	}

	[Serializable()]
	public class KillInfo : NodeDrawable
	{
		[XmlAttribute]
		public string enemy;
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		public KillInfo()
		{
		}

		public KillInfo(Kill kill)
		{
			if(!string.IsNullOrEmpty(kill.enemy))
				enemy = string.Copy(kill.enemy);
			count = kill.count;
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoKill(this, quest);
		}

		/// <summary>
		/// Maps index for index, like CollectInfo.Convert.
		/// </summary>
		public static KillInfo[] Convert(Kill[] kills)
		{
			KillInfo[] infos = new KillInfo[kills.Length];
			for(int i=0; i < kills.Length; i++)
				infos[i] = new KillInfo(kills[i]);
			return infos;
		}
	}

	[Serializable()]
	public class PlaceInfo : CollectInfo
	{
		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoPlace(this, quest);
		}
	}

	[Serializable()]
	public class RemoveInfo : CollectInfo
	{
		public RemoveInfo()
		{
		}

		public RemoveInfo(Remove remove) : base(remove)
		{
		}

		public RemoveInfo(RemoveInfo remove) : base(remove)
		{
		}

		public override Node Clone()
		{
			return new RemoveInfo(this);
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoRemove(this);
		}

		public static RemoveInfo[] Convert(Remove[] removes)
		{
			RemoveInfo[] infos = new RemoveInfo[removes.Length];
			for(int i=0; i < removes.Length; i++)
				infos[i] = new RemoveInfo(removes[i]);
			return infos;
		}
	}

	[Serializable()]
	public class ConsumeInfo : CollectInfo
	{
		[XmlAttribute]
		[DefaultValue("Player")]
		public string target = "Player";

		public ConsumeInfo()
		{
		}

		public ConsumeInfo(Consume consume) : base(consume)
		{
			target = consume.target;
		}

		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoConsume(this, quest);
		}

		public static ConsumeInfo[] Convert(Consume[] consumes)
		{
			ConsumeInfo[] infos = new ConsumeInfo[consumes.Length];
			for(int i=0; i < consumes.Length; i++)
				infos[i] = new ConsumeInfo(consumes[i]);
			return infos;
		}
	}

	[Serializable()]
	public class LabelInfo : Label
	{
		public override QuestDrawable Create(Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoLabel(this, sheet);
		}
	}

	[Serializable()]
	public class Info : Transform
	{
		[XmlElement("image", typeof(Image))]
		[XmlElement("item", typeof(Item))]
		[XmlElement("recipe", typeof(Recipe))]
		[XmlElement("row", typeof(Row))]
		[XmlElement("rewards", typeof(RewardDisplay))]
		[XmlElement("remove", typeof(RemoveInfo))]
		[XmlElement("collect", typeof(CollectInfo))]
		[XmlElement("kill", typeof(KillInfo))]
		[XmlElement("label", typeof(LabelInfo))]
		[XmlElement("consume", typeof(ConsumeInfo))]
		[XmlElement("place", typeof(PlaceInfo))]
		public NodeDrawable[] nodes;

		public Info()
		{
		}

		/// <summary>
		/// Allocates a new array but puts the same node references in it, so the copy's entries are
		/// shared with the source.
		/// </summary>
		public Info(Info info) : base(info)
		{
			nodes = new NodeDrawable[info.nodes.Length];
			for(int i=0; i < info.nodes.Length; i++)
				nodes[i] = info.nodes[i];
		}
	}

	[Serializable()]
	public class StepDrawable : Transform
	{
        [XmlElement("label", typeof(Label))]
        [XmlElement("image", typeof(Image))]
        [XmlElement("fade", typeof(Fade))]
        [XmlElement("row", typeof(Row))]
        [XmlElement("rewards", typeof(RewardDisplay))]
		[XmlElement("recipe", typeof(Recipe))]
		[XmlElement("item", typeof(Item))]
		public NodeDrawable[] drawables;
	}

	[Serializable()]
	public class StepOptions : StepDrawable
	{
		[XmlElement("info", typeof(Info))]
		public Info info;
		[XmlElement("option")]
		public Option[] options;
	}

	[Serializable()]
	public class StepContents : StepOptions
	{
        [XmlElement("intro", typeof(Intro))]
        [XmlElement("desc", typeof(Desc))]
        [XmlElement("finish", typeof(Finish))]
		public Dialog[] dialogs;
	}

	[Serializable()]
	public class Condition : StepContents
	{
		[XmlAttribute]
		public string type;
        [XmlAttribute]
        [DefaultValue("Any")]
        public string id = "Any";
	}

    [Serializable()]
    public class Step : StepContents
    {
        [XmlAttribute]
        public string id;
        [XmlElement("condition")]
        public Condition[] conditions;

		public virtual void Create(Quest quest)
		{
			quest.CreateStep (this);
		}
    }

	[Serializable()]
	public class Replace : StepOptions
	{
	}

	[Serializable()]
	public class Append : StepOptions
	{
	}

	[Serializable()]
	public class FinishStep : Step
	{
	}

	[Serializable()]
	public class CraftStep : FinishStep
	{
		[XmlElement("craft")]
		public Craft[] crafts;

		public override void Create(Quest quest)
		{
			QuestStepCraft.Create (this, quest);
		}
	}

	[Serializable()]
	public class CollectStep : FinishStep
	{
        [XmlElement("collect")]
        public Collect[] collects;

		public override void Create(Quest quest)
		{
			QuestStepCollect.Create (this, quest);
		}
	}

	[Serializable()]
	public class RemoveStep : FinishStep
	{
        [XmlElement("remove")]
        public Remove[] removes;

		public override void Create(Quest quest)
		{
			QuestStepRemove.Create (this, quest);
		}
	}

	[Serializable()]
	public class KillStep : FinishStep
	{
        [XmlElement("kill")]
        public Kill[] kills;

		public override void Create(Quest quest)
		{
			QuestStepKill.Create (this, quest);
		}
	}

	[Serializable()]
	public class ConsumeStep : FinishStep
	{
        [XmlElement("consume")]
        public Consume[] consumes;

		public override void Create(Quest quest)
		{
			QuestStepConsume.Create (this, quest);
		}
	}
}
