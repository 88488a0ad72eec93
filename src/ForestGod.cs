/*
 * Drives a boss level object through its states and attacks the level's buildings, which are found
 * as LevelObjectPublicSetter objects. Start subscribes to the static
 * ObjectProducerComponent.ProductionPickHandler, and OnDestroy unsubscribes. When something is
 * picked from a building while the boss is in "Idle2", that building and its water ball become the
 * current target, and TryToAttack may switch the boss into an attack state. TriggeredEvent reacts
 * to the boss's current state by destroying buildings, spawning spirits, breaking totems or
 * hitting the stored target. Buildings in "Upgrade" are spared.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class ForestGod : TriggeredLevelObject
{
   [SerializeField] private string stunState1;
   [SerializeField] private string stunState2;
   [SerializeField] private string agro1state;
   [SerializeField] private string agro2state;
   [SerializeField] private string agro3state;
   [SerializeField] private string attack2state;
   [SerializeField] private string attack3state;
   [SerializeField] private string buildingDestroyState;

   [SerializeField] private List<GameObject> spirits1, spirits2;
   [SerializeField] private List<PairObjects> spiritsTotems;
   [SerializeField] private List<Resource> onLevelResources;

   private LevelObject buildingUnderAttack;
   private string currentState;

   [System.Serializable]
   public struct PairObjects
   {
      /// <summary>
      /// SpawnSpirits activates obj1, and Agro2 breaks the totem when obj1 is active. obj2 is the
      /// totem level object whose state is checked, and obj3 is set to "Fall" when it breaks.
      /// </summary>
      public GameObject obj1, obj2, obj3;

      public bool CheckState(string[] states)
      {
         return states.Contains(obj2.GetComponent<LevelObject>().CurrentStateName);
      }
   }

   private GameObject waterBall;

   protected override void Start()
   {
      base.Start();
      ObjectProducerComponent.ProductionPickHandler += OnResourcePicked;
   }

   private void OnResourcePicked(ObjectProducerComponent obj)
   {
      if(levelObject.CurrentStateName != "Idle2")
         return;
      
      var buildings = FindObjectsOfType<LevelObjectPublicSetter>();

      foreach(var building in buildings)
      {
         if(obj.gameObject == building.gameObject)
         {
            // The last child tagged WaterBall wins; if none is found, waterBall keeps its previous
            // value.
            foreach(Transform child in building.gameObject.transform)
            {
               if(child.tag =="WaterBall")
               {
                  waterBall = child.gameObject;
               }
            }
            // A building in "Upgrade" is not attacked, and the loop keeps scanning.
            if(building.GetComponent<LevelObject>().CurrentStateName!="Upgrade")
            {
               buildingUnderAttack = building.GetComponent<LevelObject>();
               StartCoroutine(TryToAttack());
               return;
            }
         }
      }
   }

   IEnumerator TryToAttack()
   {
      // Saved before the switch to AgroBeforeAttack so the boss can return to it.
      currentState = levelObject.CurrentStateName;
      levelObject.SetState("AgroBeforeAttack");
      // Random.Range with ints excludes 3, so one roll in three attacks. A saved state name
      // containing "3" picks attack3state, otherwise attack2state. Other rolls wait 2 s of real
      // time and restore the saved state.
      if (Random.Range(0, 3) == 0)
      {
         if(currentState.Contains("3"))
         {
            levelObject.CurrentStateName = attack3state;
         }
         else
         {
            levelObject.CurrentStateName = attack2state;
         }
      }
      else
      {
         yield return new WaitForSecondsRealtime(2f);
         levelObject.CurrentStateName = currentState;
      }
   }

   protected override void TriggeredEvent(LevelObjectEvent obj)
   {
      // These are plain ifs, so if several state fields hold the same name, every matching action
      // runs.
      if(levelObject.CurrentStateName == agro1state)
      {
         Attack1();
      }
      if(levelObject.CurrentStateName == stunState1)
      {
         SpawnSpirits(spirits1);
      }
      if(levelObject.CurrentStateName == agro2state)
      {
         StartCoroutine(Agro2());
      }
      if(levelObject.CurrentStateName == attack2state)
      {
         StartCoroutine(AttackCurrentTarget());
      }
      if(levelObject.CurrentStateName == attack3state)
      {
         StartCoroutine(AttackCurrentTarget());
      }
      if(levelObject.CurrentStateName == stunState2)
      {
         SpawnSpirits(spirits2);
      }
      if(levelObject.CurrentStateName == agro3state)
      {
         Agro3();
      }
   }

   private void SpawnSpirits(List<GameObject> spirits)
   {
      foreach(var spiritsTotem in spiritsTotems)
      {
         // Only totems in "Idle" or "Broken" get their obj1 shown, before the spirit list is
         // activated.
         if(spiritsTotem.CheckState(new[]{"Idle", "Broken"}))
         {
            Debug.LogError($"Totem in state {spiritsTotem.obj2.GetComponent<LevelObject>().CurrentStateName}");
            spiritsTotem.obj1.SetActive(true);
         }
      }
      
      foreach(var spirit in spirits)
      {
         spirit.SetActive(true);
      }
   }

   private IEnumerator Agro2()
   {
      yield return new WaitForSecondsRealtime(1f);

      // After 1 s, each totem whose obj1 is active has its obj2 task cancelled and obj3 set to
      // "Fall", and 0.5 s later obj2 becomes "Broken".
      foreach(var spiritsTotem in spiritsTotems)
      {
         if(spiritsTotem.obj1.activeSelf)
         {
            spiritsTotem.obj2.GetComponent<WorkComponent>().CancelCurrentTask();
            spiritsTotem.obj3.GetComponent<LevelObject>().CurrentStateName = "Fall";
            StartCoroutine(BreakTotem(spiritsTotem));
         }
      }
   }

   private IEnumerator BreakTotem(PairObjects st)
   {
      yield return new WaitForSecondsRealtime(0.5f);
      st.obj2.GetComponent<LevelObject>().CurrentStateName = "Broken";
   }

   private void Agro3()
   {
      _ = Belmera.Game.Level.Level.Instance;
   }

   private void Attack1()
   {
      Debug.LogError(2);

      var buildings = FindObjectsOfType<LevelObjectPublicSetter>();
      
      if (buildings.Length != 0)
      {
         foreach (var building in buildings)
         {
            // Every building not in "Upgrade" is hit at once.
            if(building.GetComponent<LevelObject>().CurrentStateName != "Upgrade")
               building.SetState(buildingDestroyState);
         }
      }
   }

   private void Attack2()
   {
      var buildings = FindObjectsOfType<LevelObjectPublicSetter>();
      if (buildings.Length != 0)
      {
         // One building is picked at random; if it is upgrading, nothing is destroyed.
         var index = Random.Range(0, buildings.Length);
         if(buildings[index].GetComponent<LevelObject>().CurrentStateName != "Upgrade")
            buildings[index].SetState(buildingDestroyState);
      }
   }

   IEnumerator AttackCurrentTarget()
   {
      // One real-time second after an attack state is entered, the stored water ball falls and the
      // stored building is destroyed; both are set by OnResourcePicked.
      yield return new WaitForSecondsRealtime(1f);
      waterBall.GetComponent<LevelObject>().CurrentStateName = "Fall";
      buildingUnderAttack.SetState(buildingDestroyState);
   }

   protected override void OnDestroy()
   {
      ObjectProducerComponent.ProductionPickHandler -= OnResourcePicked;
   }
}
