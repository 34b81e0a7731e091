/*
 * Keeps a list of fish made by a fishManager and moves them as one group along a shared path. init
 * fills m_groupList with count fish of one id, and setFishPath gives each fish that path from a
 * slightly randomised start. render is then called every frame: it advances each fish and deletes
 * any fish whose own render reports it is finished or whose config is no longer in use. When the
 * list becomes empty, render clears m_use and returns 1. clearAllFish hands every fish back to the
 * manager and empties the list.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using UnityEngine;

namespace FISH
{
    public class fishGroup
    {
        /// <summary>
        /// Threshold for Drive: once the target lies more than this far behind the fish's facing
        /// (forward dot below -0.2), the forward speed starts easing toward reverse.
        /// </summary>
        const float minMoveCheck = 0.2f;

        public bool m_use; //当前鱼是否可用

        public fishManager fm;       //管理本鱼群
        
        public System.Collections.ArrayList m_groupList = new ArrayList();   //鱼群中的鱼
        
        /// <summary>
        /// Seeded from the current millisecond (0 to 999), so groups built within the same
        /// millisecond get identical start offsets.
        /// </summary>
        private System.Random rand;

        public Vector3 headPosition;//头部鱼位置
        public fish headFish;
        
        public float moveSpeed = 5f;
        public float rotateSpeed = 20f;
        public Vector3 myMovement = Vector3.zero;
        public float keepDistance = 10f;
        public float keepWeight = 1f;
        public float targetCloseDistance = 20f;
        public float targetWeight = 1.25f;
        public float moveWeight = .8f; 

        private float tgtSpeed;
        private float speed;
        /// <summary>
        /// Last forward speed computed by Drive, used as the starting point of its reverse lerp.
        /// </summary>
        private float currentSpeed;
 
        private fishPath m_fishPath;     //鱼群行走路线
        

        public fishGroup()
        {
            rand = new System.Random(System.DateTime.Now.Millisecond);

            m_fishPath = null;
            m_use = false;
        }

        //加载N条特定的鱼
        public int init(fishManager manager, int id, int count)
        {
            fm = manager;
            for (int i = 0; i < count; i++)
            {
                // Each call adds one fish, so a count of zero or less leaves the list as it was.
                m_groupList.Add(manager.newFish(id,false));
            }

            return 0;
        }

        //设置路线
        public void setFishPath(fishPath fp, float x, float y, float speed, float angle)
        {
            // The error is only logged; fp is still stored and passed to every fish.
            if (fp == null || fp.m_listState.Count < 1)
            {
                Debug.LogError("not add fishPath");
            }
            m_fishPath = fp;

            for (int i = 0; i < m_groupList.Count; i++)
            {
                fish fs = (fish)m_groupList[i];
                // Each fish starts at x plus [0,1) and y plus [0,1.3), so x=2, y=3 puts a fish
                // somewhere in [2,3) by [3,4.3).
                fs.setFishPath(fp, x + (float)rand.NextDouble() * 1f, y + (float)rand.NextDouble() * 1.3f, speed, angle);
            }
        }

        public virtual void clearAllFish()
        {
            for (int i = 0; i < m_groupList.Count; i++)
            {
                fish fs = (fish)m_groupList[i];
                fm.deleteFish(fs);
            }
            // The list is cleared only after the loop, so indexes stay valid while the fish are
            // deleted.
            m_groupList.Clear();

        }
        public virtual void clearAllFish2()
        {
            for (int i = 0; i < m_groupList.Count; i++)
            {
                fish fs = (fish)m_groupList[i];
                // Only unlocked fish with an enabled collider go back to the manager, and they
                // stay in m_groupList.
                if (!fs.m_bLock && fs.m_fishConfig.box2d.enabled)
                {
                    fm.deleteFish(fs);
                }
            }
        }

        //返回1鱼群运动终止
        public virtual int render()
        {
            int ret = 0;
            // Reset to the origin every frame; the loop below does not set it.
            headPosition = new Vector3(0f, 0f, 0f);
            for (int i = 0; i < m_groupList.Count; i++)
            {
                fish fs = (fish)m_groupList[i];
                if (fs.m_fishConfig.m_use)
                {
                    ret = fs.render();    //如果鱼超出了屏幕地图，移除
                    if (ret > 0)
                    {
                        fm.deleteFish(fs);
                        // Removing shifts later fish down one slot, so i-- revisits the same
                        // index: with 3 fish and index 1 removed, the next pass checks the fish
                        // that was at index 2.
                        m_groupList.Remove(fs);
                        i--;
                    }
                }
                else
                {
                    fm.deleteFish(fs);
                    // A fish that is no longer in use also gets its own delete call, on top of the
                    // manager's deleteFish.
                    fs.delete();
                    m_groupList.Remove(fs);
                    i--;
                }
            }

            if (m_groupList.Count == 0)
            {
                m_groupList.Clear();
                m_use = false;
                return 1;
            }

            // Returns 0 while any fish remain, whatever the fish render calls returned.
            return 0;
         

        }

        /// <summary>
        /// Steers a fish from two unit vectors: one along the line to headPosition, weighted by 1 -
        /// distance/keepDistance, and one along its forward axis. Beyond keepDistance the weight
        /// turns negative, so the line points away from the head. At distance 15 the weight is
        /// -0.5, and normalizing keeps only that away direction, times keepWeight, plus forward
        /// times moveWeight.
        /// </summary>
        private Vector3 GetGroupMovement(fish fs)
        {
            Vector3 groupDirection;
  
            Vector3 keepMovement = Vector3.zero;
            Vector3 moveMovement = Vector3.zero;

            groupDirection = headPosition - fs.m_pos;

            keepMovement += groupDirection.normalized * (1-(groupDirection.magnitude / keepDistance));
            moveMovement += fs.mc_fish.transform.forward;
            Debug.DrawLine(headPosition,fs.m_pos,Color.yellow);
            return (keepMovement.normalized * keepWeight + moveMovement.normalized * moveWeight);
        }
        /// <summary>
        /// Turns a steering direction into a velocity. dot gives how far the target lies to the
        /// right. When the target is behind, dot snaps to ±1. When it lies more than minMoveCheck
        /// behind, speed eases toward -8·spd at 4·deltaTime per call.
        /// </summary>
        private void Drive(Vector3 direction, float spd, fish fs)
        {
            Vector3 targetDir = direction.normalized;
            float forwardSpeed = spd;

            float horizTurn = 0;
            float dot = Vector3.Dot(targetDir, fs.mc_fish.gameObject.transform.right);

            float vertDot = Vector3.Dot(targetDir, fs.mc_fish.gameObject.transform.forward);
            if (vertDot < 0)
            {
                dot = Mathf.Sign(dot);
            }

            if (vertDot < -minMoveCheck)
            {
                forwardSpeed = Mathf.Lerp(currentSpeed, -spd * 8, 4f * Time.deltaTime);
            }

            if (vertDot < .98f)
            {
                horizTurn = Mathf.Clamp(dot * 180f, -rotateSpeed, rotateSpeed);
            }

            // Speed shrinks with a short direction and with a sideways target. With spd 5, a
            // direction of length 0.5 and dot 0.5, the result is 5 × 0.5 × (1 − 0.4) = 1.5. A
            // fully sideways target keeps 20%.
            forwardSpeed *= Mathf.Clamp01(direction.magnitude);
            forwardSpeed *= Mathf.Clamp01(1 - (Mathf.Abs(dot) * .8f));
            currentSpeed = forwardSpeed;
            myMovement = direction * forwardSpeed;

            // The velocity follows fs.m_angle in degrees, not direction: angle 90 with speed 1.5
            // gives about (0, 1.5).
            fs.mc_fish.gameObject.rigidbody2D.velocity =new Vector2(Mathf.Cos(fs.m_angle*Mathf.Deg2Rad) * forwardSpeed, Mathf.Sin(fs.m_angle*Mathf.Deg2Rad) * forwardSpeed);
        }
    
    }
}
