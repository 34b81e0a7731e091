/*
 * Holds one step of a fishPath: how many frames it lasts, whether it is dropped after one pass,
 * and how it moves the fish each frame. run picks the motion by m_runFun: 1 orbits a centre, 2
 * does nothing, and any other value adds m_angleChange and m_speedChange to the fish's heading and
 * speed. start applies m_startSpeed only when it is zero or positive.
 */
namespace FISH {
    using UnityEngine;

    public class fishState {
        public int m_id;
        public int m_use;
        public int m_runFrame;
        public bool m_bDelete;
        public float m_speedChange;
        public float m_angleChange;
        public float m_startX;
        public float m_startY;
        public float m_param;
        public float m_startSpeed;
        public int m_runFun;
        public fishState() {
            init();
        }

        public void init() {
            m_speedChange = 0;
            m_angleChange = 0;
            m_runFrame = 0;
            m_use = 0;
            m_runFun = 0;
            m_startSpeed = 0;
            m_bDelete = false;
            m_startX = 0;
            m_startY = 0;
            m_param = 0;
        }

        public void start(fish fishs) {
            if (m_startSpeed >= 0) {
                fishs.m_speed = m_startSpeed;
            }
        }

        /// <summary>
        /// Does nothing while the fish's object is inactive, so the fish does not move during those
        /// frames.
        /// </summary>
        public void run(fish fishs) {
            if (!fishs.mc_fish.activeSelf) {
                return;
            }
            if (1 == m_runFun) {
                float cx = m_startX;
                float cy = m_startY;
                float radius = m_param;
                fishs.m_angle = fishs.m_angle + m_angleChange;
                // The -90 offset puts the fish at the bottom of the circle at angle 0. At angle 90
                // the cosine term is radius and the sine term is 0, so the fish sits at (cx +
                // radius, cy) and is rotated 90 degrees.
                float posX = radius * Mathf.Cos((fishs.m_angle - 90) * Mathf.Deg2Rad) + cx;

                float posY = radius * Mathf.Sin((fishs.m_angle - 90) * Mathf.Deg2Rad) + cy;
                fishs.mc_fish.transform.position = new Vector3(posX, posY, 0);
                fishs.mc_fish.transform.eulerAngles = new Vector3(0, 0, fishs.m_angle);
            } else if (2 == m_runFun) {

            } else {
                fishs.m_angle += m_angleChange;
                fishs.m_speed += m_speedChange;
                // Speed is clamped at 0, so a negative m_speedChange slows the fish to a stop and
                // never reverses it.
                if (fishs.m_speed < 0) {
                    fishs.m_speed = 0;
                }
            }
        }
    }
}
