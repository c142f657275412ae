/*
 * Turns SQL Server client errors into DbmsException values carrying the message, the server error
 * number and a five-character state code. Prepare, which accepts any exception, and Create, which
 * takes one SqlError, both get the state code from GetStateCode. That helper first checks a static
 * table of error numbers, filled once in the static constructor and only read afterwards, and
 * otherwise builds a code from the error's own state value. Any exception that is not a
 * SqlException yields null from Prepare.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Exceptions;

namespace SqlServerDriver.Backend.Exceptions
{
    /// <summary>
    /// Prepare implements the contract; Create is static and needs no instance, so code holding a
    /// single SqlError can call it directly.
    /// </summary>
    public class SqlServerExceptionPreparer : IExceptionPreparer
    {
        /// <summary>
        /// Maps server error numbers to state codes; each key appears once, and a number found here
        /// overrides the error's own state value.
        /// </summary>
        private static readonly Dictionary<int, string> StatesMap = new Dictionary<int, string>();

        /// <summary>
        /// Runs once, before the type is first used. Dictionary.Add throws on a duplicate key, so
        /// repeating an error number here would fail type initialization and make every later use
        /// of the class throw TypeInitializationException. Entry order has no effect on lookups.
        /// </summary>
        static SqlServerExceptionPreparer()
        {
            StatesMap.Add(102, "42000");
            StatesMap.Add(105, "37000");
            StatesMap.Add(109, "21S01");
            StatesMap.Add(110, "21S01");
            StatesMap.Add(113, "42000");
            StatesMap.Add(131, "37000");
            StatesMap.Add(168, "22003");
            StatesMap.Add(170, "37000");
            StatesMap.Add(174, "37000");
            StatesMap.Add(195, "42000");
            StatesMap.Add(201, "37000");
            StatesMap.Add(206, "22005");
            StatesMap.Add(207, "42S22");
            StatesMap.Add(208, "S0002");
            StatesMap.Add(210, "22007");
            StatesMap.Add(211, "22008");
            StatesMap.Add(213, "42000");
            StatesMap.Add(220, "22003");
            StatesMap.Add(229, "42000");
            StatesMap.Add(230, "42000");
            StatesMap.Add(232, "22003");
            StatesMap.Add(233, "23000");
            StatesMap.Add(234, "22003");
            StatesMap.Add(235, "22005");
            StatesMap.Add(236, "22003");
            StatesMap.Add(237, "22003");
            StatesMap.Add(238, "22003");
            StatesMap.Add(241, "22007");
            StatesMap.Add(242, "22008");
            StatesMap.Add(244, "22003");
            StatesMap.Add(245, "22018");
            StatesMap.Add(246, "22003");
            StatesMap.Add(247, "22005");
            StatesMap.Add(248, "22003");
            StatesMap.Add(249, "22005");
            StatesMap.Add(256, "22005");
            StatesMap.Add(257, "22005");
            StatesMap.Add(260, "42000");
            StatesMap.Add(262, "42000");
            StatesMap.Add(266, "25000");
            StatesMap.Add(272, "23000");
            StatesMap.Add(273, "23000");
            StatesMap.Add(277, "25000");
            StatesMap.Add(295, "22007");
            StatesMap.Add(296, "22008");
            StatesMap.Add(298, "22008");
            StatesMap.Add(305, "22005");
            StatesMap.Add(307, "42S12");
            StatesMap.Add(308, "42S12");
            StatesMap.Add(310, "22025");
            StatesMap.Add(409, "22005");
            StatesMap.Add(506, "22019");
            StatesMap.Add(512, "21000");
            StatesMap.Add(515, "23000");
            StatesMap.Add(517, "22008");
            StatesMap.Add(518, "22005");
            StatesMap.Add(519, "22003");
            StatesMap.Add(520, "22003");
            StatesMap.Add(521, "22003");
            StatesMap.Add(522, "22003");
            StatesMap.Add(523, "22003");
            StatesMap.Add(524, "22003");
            StatesMap.Add(529, "22005");
            StatesMap.Add(530, "23000");
            StatesMap.Add(532, "01001");
            StatesMap.Add(535, "22003");
            StatesMap.Add(542, "22008");
            StatesMap.Add(544, "23000");
            StatesMap.Add(547, "23000");
            StatesMap.Add(550, "44000");
            StatesMap.Add(611, "25000");
            StatesMap.Add(626, "25000");
            StatesMap.Add(627, "25000");
            StatesMap.Add(628, "25000");
            StatesMap.Add(911, "08004");
            StatesMap.Add(1007, "22003");
            StatesMap.Add(1010, "22019");
            StatesMap.Add(1205, "40001");
            StatesMap.Add(1211, "40001");
            StatesMap.Add(1505, "23000");
            StatesMap.Add(1508, "23000");
            StatesMap.Add(1774, "21S02");
            StatesMap.Add(1911, "42S22");
            StatesMap.Add(1913, "42S11");
            StatesMap.Add(2526, "37000");
            StatesMap.Add(2557, "42000");
            StatesMap.Add(2571, "42000");
            StatesMap.Add(2601, "23000");
            StatesMap.Add(2615, "23000");
            StatesMap.Add(2625, "40001");
            StatesMap.Add(2626, "23000");
            StatesMap.Add(2627, "23000");
            StatesMap.Add(2714, "S0001");
            StatesMap.Add(2760, "42000");
            StatesMap.Add(2812, "37000");
            StatesMap.Add(3110, "42000");
            StatesMap.Add(3309, "40001");
            StatesMap.Add(3604, "23000");
            StatesMap.Add(3605, "23000");
            StatesMap.Add(3606, "22003");
            StatesMap.Add(3607, "22012");
            StatesMap.Add(3621, "01000");
            StatesMap.Add(3701, "42S02");
            StatesMap.Add(3704, "42000");
            StatesMap.Add(3725, "23000");
            StatesMap.Add(3726, "23000");
            StatesMap.Add(3902, "25000");
            StatesMap.Add(3903, "25000");
            StatesMap.Add(3906, "25000");
            StatesMap.Add(3908, "25000");
            StatesMap.Add(3915, "25000");
            StatesMap.Add(3916, "25000");
            StatesMap.Add(3918, "25000");
            StatesMap.Add(3919, "25000");
            StatesMap.Add(3921, "25000");
            StatesMap.Add(3922, "25000");
            StatesMap.Add(3926, "25000");
            StatesMap.Add(3960, "S0005");
            StatesMap.Add(4415, "44000");
            StatesMap.Add(4613, "42000");
            StatesMap.Add(4618, "42000");
            StatesMap.Add(4712, "23000");
            StatesMap.Add(4834, "42000");
            StatesMap.Add(4924, "42S22");
            StatesMap.Add(4925, "42S21");
            StatesMap.Add(4926, "42S22");
            StatesMap.Add(5011, "42000");
            StatesMap.Add(5116, "42000");
            StatesMap.Add(5146, "22003");
            StatesMap.Add(5812, "42000");
            StatesMap.Add(6004, "42000");
            StatesMap.Add(6102, "42000");
            StatesMap.Add(6104, "37000");
            StatesMap.Add(6401, "25000");
            StatesMap.Add(7112, "40001");
            StatesMap.Add(7956, "42000");
            StatesMap.Add(7969, "25000");
            StatesMap.Add(8114, "37000");
            StatesMap.Add(8115, "22003");
            StatesMap.Add(8134, "22012");
            StatesMap.Add(8144, "37000");
            StatesMap.Add(8152, "22001");
            StatesMap.Add(8162, "37000");
            StatesMap.Add(8153, "01003");
            StatesMap.Add(8506, "25000");
            StatesMap.Add(10015, "22003");
            StatesMap.Add(10033, "42S12");
            StatesMap.Add(10055, "23000");
            StatesMap.Add(10065, "23000");
            StatesMap.Add(10095, "01001");
            StatesMap.Add(11010, "42000");
            StatesMap.Add(11011, "23000");
            StatesMap.Add(11040, "23000");
            StatesMap.Add(11045, "42000");
            StatesMap.Add(14126, "42000");
            StatesMap.Add(15247, "42000");
            StatesMap.Add(15323, "42S12");
            StatesMap.Add(15605, "42S11");
            StatesMap.Add(15622, "42000");
            StatesMap.Add(15626, "25000");
            StatesMap.Add(15645, "42S22");
            StatesMap.Add(16905, "24000");
            StatesMap.Add(16909, "24000");
            StatesMap.Add(16911, "24000");
            StatesMap.Add(16917, "24000");
            StatesMap.Add(16934, "24000");
            StatesMap.Add(16946, "24000");
            StatesMap.Add(16950, "24000");
            StatesMap.Add(16999, "24000");
            StatesMap.Add(17308, "42000");
            StatesMap.Add(17571, "42000");
            StatesMap.Add(18002, "42000");
            StatesMap.Add(18452, "28000");
            StatesMap.Add(18456, "28000");
            StatesMap.Add(18833, "42S12");
            StatesMap.Add(20604, "42000");
            StatesMap.Add(21049, "42000");
            StatesMap.Add(21166, "42S22");
            StatesMap.Add(21255, "42S21");
        }

        /// <summary>
        /// The is-pattern does not match null, so null input also yields null. For a SqlException,
        /// Number and State come from the exception itself, which reflects its first error; further
        /// entries in its Errors collection do not affect the result.
        /// </summary>
        public DbmsException? Prepare(Exception exception)
        {
            return exception is SqlException e ? new DbmsException(e.Message, e.Number, GetStateCode(e.Number, e.State)) : null;
        }

        /// <summary>
        /// Same mapping as Prepare but from one SqlError, so each error in a collection can be
        /// converted on its own; it never returns null.
        /// </summary>
        public static DbmsException Create(SqlError sqlError)
        {
            return new DbmsException(sqlError.Message, sqlError.Number,
                GetStateCode(sqlError.Number, sqlError.State));
        }

        /// <summary>
        /// The table lookup wins; otherwise the code is the letter S followed by the state,
        /// left-padded with zeros to four digits. Example: error number 50000 is not in the table,
        /// so with state 1 the loop appends three zeros because "1" has length 1, giving S0001;
        /// state 16 gives S0016. Callers pass a byte state, so it has at most three digits and at
        /// least one zero is always added.
        /// </summary>
        private static string GetStateCode(int errorNumber, int state)
        {
            // A mapped number returns at once and its state is ignored; for instance 2627 gives
            // 23000 whatever the state.
            if (StatesMap.ContainsKey(errorNumber)) return StatesMap[errorNumber];

            var builder = new System.Text.StringBuilder("S");
            // The bound depends only on the unchanged state, so the loop runs four minus the digit
            // count times, and not at all when the state already has four or more digits.
            for (var i = 0; i < 4 - state.ToString().Length; i++)
            {
                builder.Append('0');
            }

            // Append(int) writes the decimal digits after the padding, e.g. S plus 00 plus 42
            // gives S0042.
            return builder.Append(state).ToString();
        }
    }
}
