using UnityEngine;

public class Rocket : Bullet {
}
