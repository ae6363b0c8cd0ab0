/*
 * Maps scene types to scene names and transition prefabs, and spawns those prefabs to change
 * scenes. Start fills three lookup tables from the shared scene-transition config, and the first
 * entry for each key wins. LoadScreen(SceneType) resolves the scene name and the prefab path of
 * its transition. It then calls the string overload, which loads and instantiates the prefab and
 * hands it the scene name. Finally it records the previous and current scene. LoadTilesTransition
 * spawns only the tiles prefab, sets its tile size and optional texture, and sets no target scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa{
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    /// <summary>
    /// Public API to allow the caller to manage Scene loading and transitions using easy-to-remember methods.  Can be accessed from anywhere in code using SMSceneManager.Instance
    /// </summary>
    public class SMSceneManager : MonoBehaviour {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null once the manager is gone.
        /// </summary>
        public static SMSceneManager Instance;

        //场景名称对应表
        Dictionary<SceneType, string> sceneTypeToNameDic =
                new Dictionary<SceneType, string>();

        //转场动画对应表
        Dictionary<SceneTransitionType, SceneTransition> transitionDic =
        new Dictionary<SceneTransitionType, SceneTransition>();

        //场景类型对应场景转场类型
        Dictionary<SceneType, SceneTransitionType> sceneToTransitionDic = 
        new Dictionary<SceneType, SceneTransitionType>();

        //当前场景
        public SceneType CurrentScene{
            get;
            // Only this class and subclasses change it, in LoadScreen(SceneType). Until the first
            // load it holds default(SceneType).
            protected set;
        }

        //上一个场景
        public SceneType LastScene{
            get;
            protected set;
        }


        void Awake(){
            Instance = this;
        }

        void OnDestroy(){
            Instance = null;
        }

        /// <summary>
        /// The tables stay empty until Start runs. A LoadScreen call before then finds no entry,
        /// logs, and returns.
        /// </summary>
        void Start(){
            //初始化数据
            //初始化场景名称对应表
            SceneTransitionConfig config = ZendaRaData.Instance.sceneTransitionConfig;
            
            for (int i = 0; i < config.sceneTypeToNameArray.Length; i++) {
                 // A duplicate key is logged and skipped, so the first entry in the config array
                 // is the one used.
                 if(sceneTypeToNameDic.ContainsKey(config.sceneTypeToNameArray[i].sceneType)){
                    Debug.LogError("scene already exist: " + config.sceneTypeToNameArray[i].sceneType);
                }
                else{
                    sceneTypeToNameDic.Add(config.sceneTypeToNameArray[i].sceneType, 
                        config.sceneTypeToNameArray[i].sceneName);
                }
            }

            //初始化转场动画对应表
            for (int i = 0; i < config.transitionArray.Length; i++) {
                if(transitionDic.ContainsKey(config.transitionArray[i].transitionType)){
                    Debug.LogError("scene transition type already exist: " + config.transitionArray[i].transitionType);
                }
                else{
                    transitionDic.Add(config.transitionArray[i].transitionType, config.transitionArray[i]);
                }
            }

            //初始化场景类型对应场景转场动画对应表
            for (int i = 0; i < config.sceneToTransitionArray.Length; i++) {
                if(sceneToTransitionDic.ContainsKey(config.sceneToTransitionArray[i].sceneType)){
                    Debug.LogError("scene type already exist: " + config.sceneToTransitionArray[i].sceneType);
                }
                else{
                    sceneToTransitionDic.Add(config.sceneToTransitionArray[i].sceneType, config.sceneToTransitionArray[i].transition);
                }
            }
            
        }


        /// <summary>
        /// Loads the supplied screen using the corresponding transition type.  Because transition types are suggestions only, this is a more explicit way to set a transition.
        /// </summary>
        /// <param name="targetScene">Target scene.</param>
        public void LoadScreen(SceneType targetScene){
            // All three lookups must succeed. On any miss the method logs and returns without
            // spawning anything or changing the scene history.
            if (!sceneTypeToNameDic.ContainsKey(targetScene)) {
                Debug.Log("场景未添加到gamedata中： "+targetScene);
                return;
            }

            if (!sceneToTransitionDic.ContainsKey(targetScene)) {
                Debug.Log("场景未添加到gamedata中： "+targetScene);
                return;
            }
            
            SceneTransitionType transitionType = sceneToTransitionDic[targetScene];
            
            if(!transitionDic.ContainsKey(transitionType)){
                Debug.Log("场景切换未添加到gamedata中： "+transitionType);
                return;
            }
            
            string sceneName = sceneTypeToNameDic[targetScene];
            string prefabPath = transitionDic[transitionType].prefabPath;
            // If this call throws because the prefab or component is missing, the two lines below
            // never run, and CurrentScene stays unchanged.
            LoadScreen(sceneName,prefabPath);
            
            // This runs after the transition is spawned. It also runs when the string overload
            // returned early on an empty prefab path.
            LastScene = CurrentScene;
            CurrentScene = targetScene;
        }

        /// <summary>
        /// Loads the supplied screen using the supplied prefab.
        /// </summary>
        /// <param name="transitionPrefab">Transition prefab.</param>
        public void LoadScreen(string screenId, string transitionPrefab) {
            // An empty path is only logged, while a missing prefab or component throws
            // ArgumentException to the caller.
            if (string.IsNullOrEmpty(transitionPrefab)) {
                Debug.LogError("given transition prefab must not be null or empty.");
                return;
            }
            // The path is resolved relative to a Resources folder.
            GameObject prefab = (GameObject)Resources.Load(transitionPrefab);
            
            if (prefab == null) {
                throw new ArgumentException("no transition prefab found at path " + transitionPrefab);
            }
            
            GameObject instanceTransition = GameObject.Instantiate(prefab);
            SMTransition transition = instanceTransition.GetComponent<SMTransition>();
            
            if (transition == null) {
                throw new ArgumentException("no transition found at prefab " + transitionPrefab);
            }
            
            // Assigned after Instantiate, so any Awake code on the transition runs before screenId
            // is set.
            transition.screenId = screenId;
        } 

        /// <summary>
        /// Plays the tiles transition in, showing the given texture on its hold material if one is supplied.
        /// </summary>
        public void LoadTilesTransition(Texture2D texture = null) {
            if(!transitionDic.ContainsKey(SceneTransitionType.TILES)){
                Debug.LogError("given transition type not in dictionary");
                return;
            }

            string transitionPrefab = transitionDic[SceneTransitionType.TILES].prefabPath;

            GameObject prefab = (GameObject)Resources.Load(transitionPrefab);
            
            if (prefab == null) {
                throw new ArgumentException("no transition prefab found at path " + transitionPrefab);
            }

            GameObject instanceTransition = GameObject.Instantiate(prefab);
            SMTilesTransition transition = instanceTransition.GetComponent<SMTilesTransition>();
            
            // Integer division by 8 of the screen width gives square tiles. For example, a width
            // of 1080 gives 135 × 135.
            transition.preferredTileSize = new Vector2(Screen.width / 8, Screen.width / 8);
            
            if (texture != null) {
                transition.holdMaterial.mainTexture = texture;
            }

            // No screenId is set here, unlike LoadScreen, so this spawns only the incoming half of
            // the tiles effect.
            transition.JustTransitionIn = true;
         }
    }
}
