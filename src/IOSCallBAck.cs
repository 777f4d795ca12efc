using UnityEngine;
using gotye;
using Announce;

public class IOSCallBAck : MonoBehaviour {
}
