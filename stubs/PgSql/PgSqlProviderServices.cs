// A stand-in for SQL Server's EF6 provider (EntityFramework.SqlServer) over PostgreSQL (Npgsql 4.1).
// The model keeps SQL Server's store types and functions: the provider manifest is SQL Server's own,
// and this provider writes PostgreSQL for EF's command trees (PgSqlGenerator) and turns the T-SQL that
// the code sends as raw SQL into PostgreSQL (TSqlCommandInterceptor).
//
// Registration (app.config / web.config):
//
//   <configSections>
//     <section name="entityFramework" type="System.Data.Entity.Internal.ConfigFile.EntityFrameworkSection, EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" requirePermission="false" />
//   </configSections>
//   <system.data>
//     <DbProviderFactories>
//       <remove invariant="MelnoLio.Stubs.PgSql" />
//       <add name="PostgreSQL (stand-in for SQL Server)" invariant="MelnoLio.Stubs.PgSql" description="Npgsql under the stand-in's name" type="Npgsql.NpgsqlFactory, Npgsql" />
//     </DbProviderFactories>
//   </system.data>
//   <entityFramework>
//     <providers>
//       <provider invariantName="MelnoLio.Stubs.PgSql" type="MelnoLio.Stubs.PgSql.PgSqlProviderServices, MelnoLio.Stubs.PgSql" />
//     </providers>
//   </entityFramework>
//
// Connection string (the store part; Search Path lets raw SQL name tables without "dbo."):
//   Host=localhost;Port=5432;Database=melnolio;Username=melnolio;Password=melnolio;Search Path=dbo;Enlist=true
// A TransactionScope over two connections at once commits with two-phase commit, which needs
// max_prepared_transactions > 0 on the cluster (ALTER SYSTEM SET max_prepared_transactions = 20; then restart).
//
// Routines (stored procedures and function imports) are PostgreSQL functions in schema dbo with lower-case
// names, called with positional arguments: SELECT * FROM "dbo"."name"(@a, @b). Out parameters are the
// function's OUT parameters (columns of the row it returns).
namespace MelnoLio.Stubs.PgSql
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Infrastructure.Interception;
    using System.Data.Entity.SqlServer;
    using System.Linq;
    using System.Transactions;
    using Npgsql;
    using NpgsqlTypes;

    /// <summary>
    /// EF6 provider services registered under the invariant name MelnoLio.Stubs.PgSql. The manifest is
    /// SQL Server's (token "2012"); commands are PostgreSQL run through Npgsql.
    /// </summary>
    public sealed class PgSqlProviderServices : DbProviderServices
    {
        private static readonly PgSqlProviderServices instance = new PgSqlProviderServices();

        private PgSqlProviderServices()
        {
            // Raw T-SQL sent through Database.ExecuteSqlCommand is rewritten before it runs.
            DbInterception.Add(new TSqlCommandInterceptor());
        }

        /// <summary>
        /// The single instance EF asks for when it reads the providers section.
        /// </summary>
        public static PgSqlProviderServices Instance
        {
            get { return instance; }
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var parameters = new List<NpgsqlParameter>();
            string sql = PgSqlGenerator.Generate(commandTree, parameters);
            var function = commandTree is DbFunctionCommandTree ? ((DbFunctionCommandTree)commandTree).EdmFunction : null;
            foreach (var p in commandTree.Parameters)
            {
                var parameter = new NpgsqlParameter(p.Key, PgSqlGenerator.NpgsqlTypeOf(p.Value));
                parameter.IsNullable = true;
                FunctionParameter declared;
                if (function != null && function.Parameters.TryGetValue(p.Key, false, out declared))
                {
                    parameter.Direction = declared.Mode == ParameterMode.Out ? ParameterDirection.Output
                        : declared.Mode == ParameterMode.InOut ? ParameterDirection.InputOutput : ParameterDirection.Input;
                    if (declared.Mode == ParameterMode.In)
                    {
                        // Routine arguments go untyped, as with exec (see TSqlCommandInterceptor).
                        parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
                    }
                }
                parameters.Add(parameter);
            }
            return new PgSqlCommandDefinition(sql, parameters);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "2012";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        /// <summary>
        /// The database exists when a connection to it opens. The check runs outside any ambient
        /// transaction, as SQL Server's provider does.
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            if (connection.State == ConnectionState.Open)
            {
                return true;
            }
            using (new TransactionScope(TransactionScopeOption.Suppress))
            using (var probe = new NpgsqlConnection(connection.ConnectionString))
            {
                try
                {
                    probe.Open();
                    return true;
                }
                catch (PostgresException e) when (e.SqlState == "3D000")
                {
                    return false;
                }
            }
        }

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            var p = (NpgsqlParameter)parameter;
            p.Value = value;
            if (p.NpgsqlDbType == NpgsqlDbType.Unknown)
            {
                TSqlCommandInterceptor.Untype(p);
            }
        }
    }

    /// <summary>
    /// A prepared command: PostgreSQL text plus typed parameter prototypes, copied for each command.
    /// </summary>
    internal sealed class PgSqlCommandDefinition : DbCommandDefinition
    {
        private readonly string sql;
        private readonly List<NpgsqlParameter> parameters;

        internal PgSqlCommandDefinition(string sql, List<NpgsqlParameter> parameters)
        {
            this.sql = sql;
            this.parameters = parameters;
        }

        public override DbCommand CreateCommand()
        {
            var command = new NpgsqlCommand(sql);
            foreach (var p in parameters)
            {
                command.Parameters.Add(p.Clone());
            }
            TSqlCommandInterceptor.MarkGenerated(command);
            return command;
        }
    }
}
