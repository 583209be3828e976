/*
 * Creates an empty SQLite database named .dummy by opening it writable once and closing it;
 * OnCreate and OnUpgrade do nothing, so it holds no tables.
 */
using Android.Content;
using Android.Database.Sqlite;

namespace Events.Android.Utils
{
    internal class DummyDBAdapter : SQLiteOpenHelper
    {
        /// <summary>
        /// Private; instances exist only inside Init.
        /// </summary>
        private DummyDBAdapter(Context context)
            : base(context, ".dummy", null, 1)
        {
        }

        public override void OnCreate (SQLiteDatabase db)
        {
        }

        public override void OnUpgrade (SQLiteDatabase db, int oldVersion, int newVersion)
        {
        }

        public static void Init(Context context)
        {
            using (DummyDBAdapter dummyDBAdapter = new DummyDBAdapter(context))
            {
                dummyDBAdapter.WritableDatabase.Close();
                dummyDBAdapter.Close();
            }
        }
    }
}
