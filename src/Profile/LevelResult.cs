/*
 * Serializable record of one level's outcome: its name, whether it was completed, and how many
 * stars were earned. The properties only wrap private backing fields and do no validation, so any
 * star count, including a negative one, is accepted.
 */
namespace Profile
{
    [System.Serializable]
    public class LevelResult
    {
        private string _levelName;
        private bool _complete;
        private int _starsCount;

        public string LevelName
        {
            get
            {
                return _levelName;
            }
            set
            {
                _levelName = value;
            }
        }

        public bool Complete
        {
            get
            {
                return _complete;
            }
            set
            {
                _complete = value;
            }
        }

        public int StarsCount
        {
            get
            {
                return _starsCount;
            }
            set
            {
                _starsCount = value;
            }
        }
    }
}
