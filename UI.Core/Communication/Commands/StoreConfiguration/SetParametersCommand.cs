/*
 * Builds ":cfg_setparam" commands that carry up to ten id and value pairs each. Create splits the
 * input into groups of ten and builds one command per group through CreateInternal. Each command
 * joins its pairs with semicolons and rejects itself if the finished text is longer than 1024
 * characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.StoreConfiguration
{
    public class SetParametersCommand : CommandBase
    {
        /// <summary>
        /// The pairs in insertion order; Command writes them in this order.
        /// </summary>
        private readonly List<SetParameter> _setParameters;

        private SetParametersCommand() : base(":cfg_setparam")
        {
            _setParameters = new List<SetParameter>();
        }

        private static SetParametersCommand CreateInternal(IEnumerable<SetParameter> parameters)
        {
            var command = new SetParametersCommand();
            foreach (SetParameter parameter in parameters)
            {
                command.SetParameter(parameter.Id, parameter.Value);
            }

            // The length checked includes CommandText and the trailing carriage return, so a
            // command of exactly 1024 characters passes.
            if (command.Command.Length > 1024)
            {
                throw new ArgumentException("SetParametersCommand length must be less than 1024 characters",
                    "parameters");
            }
            return command;
        }

        /// <summary>
        /// Index divided by 10 groups the pairs in order. For example, 25 parameters give three
        /// commands with 10, 10 and 5 pairs, and an empty input gives no commands. The query is
        /// lazy, so the length exception is only thrown when the result is enumerated.
        /// </summary>
        public static IEnumerable<SetParametersCommand> Create(IEnumerable<SetParameter> parameters)
        {
            return parameters
                .Select((x, i) => new {Index = i, Value = x})
                .GroupBy(x => x.Index/10, y => y.Value)
                .Select(CreateInternal);
        }

        public override string Command
        {
            get
            {
                string parameters = GetParameters();
                // For example, the pairs 101:5 and 102:abc give CommandText, then ":101:5;102:abc"
                // and a carriage return.
                return string.Format("{0}:{1}{2}", CommandText, parameters, "\r");
            }
        }

        public int ParameterCount
        {
            get { return _setParameters.Count; }
        }

        private string GetParameters()
        {
            string[] keyValuePairs =
                _setParameters.Select(setParameter => setParameter.CommandText).ToArray();
            return string.Join(";", keyValuePairs);
        }

        private void SetParameter(int id, object value)
        {
            var parameter = new SetParameter(id, value);
            _setParameters.Add(parameter);
        }
    }
}
