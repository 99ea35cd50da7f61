/*
 * Two [Flags] enums whose members combine by bitwise OR: options for creating tables, and flags
 * for opening an SQLite database.
 */
using System;
using System.Linq.Expressions;
using Alsanor.Foundation.Json;

namespace Alsanor.Foundation.Sqlite {
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,
        ImplicitIndex = 2,
        /// <summary>
        /// AllImplicit is 3, which equals ImplicitPK | ImplicitIndex, so it sets both bits at once.
        /// </summary>
        AllImplicit = 3,
        AutoIncPK = 4,
    }

    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4,
        NoMutex = 0x8000,
        FullMutex = 0x10000,
        SharedCache = 0x20000,
        PrivateCache = 0x40000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        /// <summary>
        /// The protection values are not separate bits: 0x300000 equals ProtectionComplete |
        /// ProtectionCompleteUnlessOpen, so OR-ing two protection levels gives a third level
        /// instead of both.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000
    }
}
