// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no Java
// here, so each call is printed with its arguments.
using System;

namespace UnityEngine {
    public class AndroidJavaObject {
        protected readonly string name;

        internal AndroidJavaObject (string name) {
            this.name = name;
        }

        public AndroidJavaObject (string className, params object[] args) : this(className) {
            Print("new " + className, args);
        }

        public void Call (string methodName, params object[] args) {
            Print(name + "." + methodName, args);
        }

        protected static void Print (string call, object[] args) {
            Console.WriteLine("android: " + call + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString () => name;
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass (string className) : base(className) { }

        /// <summary>
        /// Whatever T is, this stub gives a new object named after the field, where Unity reads the
        /// Java static field.
        /// </summary>
        public T GetStatic<T> (string fieldName) {
            Console.WriteLine("android: " + name + "." + fieldName);
            return (T)(object)new AndroidJavaObject(name + "." + fieldName);
        }
    }
}
