// Stands in for LINQ to SQL's runtime (System.Data.Linq), which stores rows in PostgreSQL through the
// DbConnection it is handed. This file: Table<T> and the query provider, which loads the mapped rows
// of each table the query names and runs the query with LINQ to Objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace System.Data.Linq
{
    internal interface ITableSource
    {
        Type ElementType { get; }
        IQueryable LoadQueryable();
    }

    public sealed class Table<TEntity> : IQueryable<TEntity>, ITableSource where TEntity : class
    {
        private readonly DataContext context;
        private readonly MetaType meta;

        internal Table(DataContext context)
        {
            this.context = context;
            meta = MetaType.Get(typeof(TEntity));
        }

        public DataContext Context { get { return context; } }

        public void InsertOnSubmit(TEntity entity) { context.TrackInsert(entity); }

        public void DeleteOnSubmit(TEntity entity) { context.TrackDelete(entity); }

        public void InsertAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (var e in entities.ToList()) InsertOnSubmit(e);
        }

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (var e in entities.ToList()) DeleteOnSubmit(e);
        }

        public Type ElementType { get { return typeof(TEntity); } }

        public Expression Expression { get { return Expression.Constant(this); } }

        public IQueryProvider Provider { get { return context.Provider; } }

        public IEnumerator<TEntity> GetEnumerator() { return context.LoadAll(meta).Cast<TEntity>().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        IQueryable ITableSource.LoadQueryable() { return context.LoadAll(meta).Cast<TEntity>().ToList().AsQueryable(); }
    }

    internal sealed class Query<T> : IOrderedQueryable<T>
    {
        private readonly QueryProvider provider;

        public Query(QueryProvider provider, Expression expression)
        {
            this.provider = provider;
            Expression = expression;
        }

        public Expression Expression { get; private set; }

        public Type ElementType { get { return typeof(T); } }

        public IQueryProvider Provider { get { return provider; } }

        public IEnumerator<T> GetEnumerator()
        {
            return provider.Context.InScope(() => provider.Execute<IEnumerable<T>>(Expression).ToList()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    internal sealed class QueryProvider : IQueryProvider
    {
        internal readonly DataContext Context;

        internal QueryProvider(DataContext context) { Context = context; }

        public IQueryable<T> CreateQuery<T>(Expression expression) { return new Query<T>(this, expression); }

        public IQueryable CreateQuery(Expression expression)
        {
            var element = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(Query<>).MakeGenericType(element), this, expression);
        }

        /// <summary>Replaces every Table constant by its loaded rows and runs the tree with LINQ to Objects.</summary>
        public T Execute<T>(Expression expression)
        {
            return Context.InScope(() =>
            {
                var body = new TableInliner().Visit(expression);
                // The tree runs in memory, so a query may call any .NET method, where LINQ to SQL
                // throws NotSupportedException for a method it has no SQL translation for.
                return ((IQueryProvider)new EnumerableQuery<T>(body)).Execute<T>(body);
            });
        }

        public object Execute(Expression expression)
        {
            return GetType().GetMethods().First(m => m.Name == "Execute" && m.IsGenericMethod)
                .MakeGenericMethod(expression.Type).Invoke(this, new object[] { expression });
        }

        /// <summary>Inlines loaded tables; member and method access on a row value that is null gives
        /// the default instead of throwing, as NULL does in SQL.</summary>
        private sealed class TableInliner : ExpressionVisitor
        {
            protected override Expression VisitConstant(ConstantExpression node)
            {
                var table = node.Value as ITableSource;
                if (table == null) return node;
                return Expression.Constant(table.LoadQueryable(), typeof(IQueryable<>).MakeGenericType(table.ElementType));
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                var n = (MemberExpression)base.VisitMember(node);
                return NullSafe(n.Expression, n);
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                var n = (MethodCallExpression)base.VisitMethodCall(node);
                return NullSafe(n.Object, n);
            }

            protected override Expression VisitUnary(UnaryExpression node)
            {
                var n = (UnaryExpression)base.VisitUnary(node);
                return n.NodeType == ExpressionType.ArrayLength ? NullSafe(n.Operand, n) : n;
            }

            private static Expression NullSafe(Expression target, Expression access)
            {
                if (target == null || target is ParameterExpression || target.Type.IsValueType || access.Type == typeof(void)) return access;
                for (var e = target; ; )
                {
                    if (e is MemberExpression) e = ((MemberExpression)e).Expression;
                    else if (e is MethodCallExpression) e = ((MethodCallExpression)e).Object;
                    else if (e is ConditionalExpression) e = ((ConditionalExpression)e).IfFalse;
                    else if (e is ParameterExpression) break;
                    else return access;
                    if (e == null) return access;
                }
                return Expression.Condition(Expression.Equal(target, Expression.Constant(null, target.Type)), Expression.Default(access.Type), access);
            }
        }
    }
}
