/*
 * Builds networked players and meals from received data by spawning pooled prefabs. CreateBall
 * gives every player its id, nickname, mass, reflection box and skin. A local player also gets
 * input, the HUD, the camera, the locally saved skin color and the game tutorial; a remote player
 * only gets its nickname label. CreateMeal parents each meal under the level's meal container. It
 * can animate the meal from a start point to its target.
 */
using DG.Tweening;
using Game.Actors;
using Game.Components;
using Game.Entity;
using Game.Managers;
using Game.Match;
using Game.Network.RuntimeData;
using Game.Pawns;
using Game.User;
using Garmerel.Utils;
using Utils.Optimizations;
using UnityEngine;

namespace Game.Level
{
    public class MultiplayerLevelBehaviour : ILevelBehaviour
    {
        public Player CreateBall(PlayerData data, GameObject prefab)
        {
            // The level controller supplies the HUD, the reflection box and the local-player and
            // camera setup used below.
            var level = GMatch.Instance.levelController;

            var go = ObjectPool.Spawn(prefab, data.targetPos, Quaternion.identity);
            var pl = go.GetComponent<Player>();

            if (data.isLocal == true)
            {
                go.name = "LocalPlayer";
                go.tag = "Player";
                // Stores the server-assigned id of the local player as the last game session id.
                LocalData.Instance.LastGameSessionId = data.id;
                pl.GestureController = go.AddComponent<GestureController>();
                level.uiGameController.hudPanel.SetActive(true);
            }

            pl.data.id = data.id;
            pl.data.nickname = data.nickname;

            //ALERT:  Only One LocalPlayer (level, tutorials)!!
            if (data.isLocal == true)
            {
                pl.data.isLocal = true;
                TutorialManager.Instance.TutorialAvailable = TutorialManager.Instance.IsGameTutorialAvailible();
            }

            //ALERT: New login system setNoob flag
            pl.data.isNoob = data.isNoob;

            pl.SetMass(data.Mass, data.radius);

            pl.localReflection.reflectionBox = GMatch.Instance.levelController.reflectionBox;
            pl.localReflection.enabled = true;

            if (data.isLocal == true)
            {
                level.uiGameController.SetNickname(data.nickname);
                GMatch.Instance.levelController.SetLocalPlayer(pl);
                GMatch.Instance.levelController.LoadCameraSettings(pl.visualContainer.gameObject);
            }

            var cMainColor = data.skinColor;

            if (data.isLocal)
            {
                // The local player is drawn with its own saved color instead of the color sent in
                // the data.
                cMainColor = LocalData.Instance.SkinColor;
            }

            pl.SetSkin(data.skinId, cMainColor);
            // The trails get the received color first and the main color second, so a local
            // player's trail can mix both colors.
            pl.SetTrailsColor(data.skinColor, cMainColor);

            if (data.isLocal == true)
            {
                EventManager.Instance.CallOnPlayerCreated(go.transform);

                level.uiGameController.ShowHud();

                if (TutorialManager.Instance.IsGameTutorialAvailible())
                {
                    if (LocalData.Instance.Tutor.gameTutorialSteps.Length > 0)
                    {
                        // With one or two recorded tutorial steps, the current task becomes the
                        // step after the last one recorded. For example, steps [0, 1] give task
                        // value 2. With no steps, or three or more, CurrenGameTask keeps its
                        // current value.
                        if (LocalData.Instance.Tutor.gameTutorialSteps.Length < 3)
                        {
                            TutorialManager.Instance.CurrenGameTask =
                                (EGameTutorialTask)(LocalData.Instance.Tutor.gameTutorialSteps[LocalData.Instance.Tutor.gameTutorialSteps.Length - 1] + 1);
                        }
                    }

                    // The tutorial starts after a delay taken from the remote control data.
                    TutorialManager.Instance.StartExecute(RemoteMutableData.controlData.response.control.client.tutorialDelay);
                }
            }
            else
            {
                // Only remote players show a floating nickname; the local nickname goes to the HUD
                // instead.
                pl.uiNicknameItem.SetName(data.nickname);
            }

            return pl;
        }

        public Meal CreateMeal(MealData data, GameObject prefab)
        {
            Vector3 spawnPos = data.targetPos;

            if (data.isAnimated)
            {
                spawnPos = data.animatedPos;
            }

            var go = ObjectPool.Spawn(prefab, spawnPos, Quaternion.identity);
            var meal = go.GetComponent<Meal>();

            meal.data.id = data.id;
            meal.data.mass = data.mass;
            meal.data.type = data.type;
            meal.transform.parent = GMatch.Instance.levelController.mealsParent;

            // Only plain food (Energy) gets a radius and the matching scale and position drop.
            if (data.type == EMeal.Energy)
            {
                meal.SetRadius(data.radius);
            }

            if (data.isAnimated)
            {
                // Tweens the meal to its target over 0.2 seconds.
                go.transform.DOMove(data.targetPos, 0.2f).Play();
            }

            return meal;
        }
    }
}
