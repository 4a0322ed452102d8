/*
 * Packs SetParameter texts, in order, into :cfg_setparam: commands. Parameters are separated by
 * semicolons, and each command ends with a carriage return in place of its last semicolon. Create
 * is an iterator, so the input is read only while the result is enumerated. A batch is yielded as
 * soon as the next parameter would push its text to 1024 characters.
 */
using System.Collections.Generic;
using System.Text;


namespace UI.Core.Communication.Commands.StoreConfiguration
{
    public sealed class SetParametersCommand : SerialPortWrapper.ICommand
    {
        private SetParametersCommand(byte[] bytes, int count)
        {
            _bytes = bytes;
            _count = count;
        }

        public static IEnumerable<SetParametersCommand> Create(IEnumerable<SetParameter> parameters)
        {
            // The using block disposes the enumerator even when the caller stops enumerating
            // early.
            using (var enumerator = parameters.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    yield break;

                var commandText = new StringBuilder(1024);
                commandText.Append(":cfg_setparam:");

                var parametersCount = 0;

                while (true)
                {
                    var setParameter = enumerator.Current;

                    // Null entries are skipped and not counted.
                    if (setParameter != null)
                    {
                        var parameterText = setParameter.CommandText;

                        // For example, with 100-character parameters the text is 14 + 101 × k
                        // characters long after k of them. Ten therefore fit, giving 1024
                        // characters, and the eleventh flushes a command carrying ten before
                        // starting a new one.
                        if ((commandText.Length + parameterText.Length) >= 1024)
                        {
                            // Swapping the trailing semicolon for the carriage return leaves the
                            // length unchanged.
                            commandText.Length -= 1; // Removes ';'
                            commandText.Append("\r");

                            yield return new SetParametersCommand(Encoding.ASCII.GetBytes(commandText.ToString()),
                                parametersCount);

                            commandText.Clear().Append(":cfg_setparam:");

                            parametersCount = 0;
                        }

                        commandText
                            .Append(parameterText)
                            .Append(";");

                        parametersCount += 1;
                    }

                    if (!enumerator.MoveNext())
                    {
                        // A zero count here means every entry was null, so nothing is yielded.
                        if (parametersCount != 0)
                        {
                            commandText.Length -= 1; // Removes ';'
                            commandText.Append("\r");

                            yield return new SetParametersCommand(Encoding.ASCII.GetBytes(commandText.ToString()),
                                parametersCount);
                        }

                        break;
                    }
                }
            }
        }

        public byte[] Bytes => _bytes;

        public int ParameterCount => _count;

        #region - Fields -

        #region - Private -

        private readonly byte[] _bytes;

        private readonly int _count;

        #endregion

        #endregion
    }
}
