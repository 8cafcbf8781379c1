using UnityEngine;
 
 /// <summary>
 /// Desc. - A interface used to implement all the methods necessary for the 
 /// weapon pickup functionality
 /// </summary>
 public interface IGunPickup
 {
     bool InAir();
     bool Equipped();
     int Rank();
     void DestroyWeapons();
     void Start();
     void PlayerThrowsGun();
     void BotThrowsGun();
     void PlayerNear();
     void BotNear();
     /// <summary>
     /// Listing Unity callbacks here forces implementers to make them public.
     /// </summary>
     void OnCollisionEnter(Collision collision);
     void RemoveComponents();
     void Update();
 }
