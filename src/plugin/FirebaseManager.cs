/*
 * Holds one lazily created shared instance that carries a public UID string. The private
 * constructor makes callers go through getInstance to obtain it.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using System.Net.Sockets;
using UnityEngine;

namespace com.alrivex.battlecat.plugin
{
    public class FirebaseManager
    {
        private static FirebaseManager m_pInstance;

        /// <summary>
        /// Starts empty, and nothing in this class assigns it.
        /// </summary>
        public string UID = string.Empty;

        public static FirebaseManager getInstance()
        {
            if (m_pInstance == null)
            {
                m_pInstance = new FirebaseManager();
            }
            return m_pInstance;
        }

        private FirebaseManager()
        {
        }
    }
}
