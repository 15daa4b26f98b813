using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObviVik.Here.Models;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// Manages routing between two geographical points.
    /// </summary>
    public abstract class HereRouteServiceBase : IHereRouteService
    {
        /// <summary>
        /// Calculates a route between two geographical points.
        /// </summary>
        /// <param name="source">The source point.</param>
        /// <param name="destination">The destination point.</param>
        /// <param name="options">Options of the route.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        public async Task<(HereRoutingError routingError, HereRoute route)> CalculateRoute(HerePosition source, HerePosition destination, HereRouteOptions options)
        {
            // A null options object is rejected before the implementation is called, so
            // InternalCalculateRoute never has to handle a null options object. The source and
            // destination are not checked here and reach the implementation as they are.
            if (options == null)
            {
                // Invalid input is reported through the error value instead of an exception. The
                // route is always null whenever the error is not None.
                return (HereRoutingError.InvalidParameters, null);
            }

            // Any exception thrown by the implementation is not caught here and propagates to the
            // caller.
            var (routingError, route) = await InternalCalculateRoute(source, destination, options);

            // Any route the implementation returns alongside an error is discarded, so callers can
            // rely on a null route whenever the error is set.
            if (routingError != HereRoutingError.None)
            {
                return (routingError, null);
            }

            return (routingError, route);
        }

        /// <summary>
        /// Calculates a route between a list of geographical points.
        /// </summary>
        /// <param name="wayPoints">The geographical points, sorted in the order to follow.</param>
        /// <param name="options">Options of the route.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        public async Task<(HereRoutingError routingError, HereRoute route)> CalculateRoute(List<HerePosition> wayPoints, HereRouteOptions options)
        {
            // A route needs at least a start and an end point, so null or single-point lists are
            // rejected. For example, a list of one position returns InvalidParameters without
            // calling the implementation. Null entries inside the list are not checked.
            if (options == null || wayPoints == null || wayPoints.Count < 2)
            {
                return (HereRoutingError.InvalidParameters, null);
            }

            // At this point the list holds two or more entries and the options are not null.
            var (routingError, route) = await InternalCalculateRoute(wayPoints, options);

            // The route is dropped on any error, which keeps the same contract as the two-point
            // overload.
            if (routingError != HereRoutingError.None)
            {
                return (routingError, null);
            }

            return (routingError, route);
        }

        /// <summary>
        /// Matches a route from a given list of way points.
        /// </summary>
        /// <param name="wayPoints">All the way points with associated timestamp.</param>
        /// <param name="options">Route options.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        public async Task<(HereRoutingError routingError, HereRoute route)> MatchRoute(List<(HerePosition position, DateTime timestamp)> wayPoints, HereRouteOptions options)
        {
            // Matching needs at least two timestamped positions. Neither the timestamp order nor
            // duplicate positions are checked here.
            if (options == null || wayPoints == null || wayPoints.Count < 2)
            {
                return (HereRoutingError.InvalidParameters, null);
            }

            // The list reaches the implementation in the order the caller supplied.
            var (routingError, route) = await InternalMatchRoute(wayPoints, options);

            // The route is dropped on any error, so callers only need to test the error value.
            if (routingError != HereRoutingError.None)
            {
                return (routingError, null);
            }

            return (routingError, route);
        }

        /// <summary>
        /// Calculates all the possibles routes between two geographical points.
        /// </summary>
        /// <param name="source">The source point.</param>
        /// <param name="destination">The destination point</param>
        /// <param name="options">Options of the routes.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        public async Task<List<(HereRoutingError routingError, HereRoute route)>> CalculateRoutes(HerePosition source, HerePosition destination, List<HereRouteOptions> options)
        {
            // Unlike the other public methods, nothing is validated here. Null options or a null
            // list go straight to the implementation, which decides what a missing list means.
            return await InternalCalculateRoutes(source, destination, options);
        }

        /// <summary>
        /// Calculates a route between two points.
        /// </summary>
        /// <param name="source">The source point.</param>
        /// <param name="destination">The destination point.</param>
        /// <param name="options">Options of the route.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        protected abstract Task<(HereRoutingError routingError, HereRoute route)> InternalCalculateRoute(HerePosition source, HerePosition destination, HereRouteOptions options);

        /// <summary>
        /// Calculates a route between a list of points.
        /// </summary>
        /// <param name="wayPoints">A list of points.</param>
        /// <param name="options">Options of the route.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        protected abstract Task<(HereRoutingError routingError, HereRoute route)> InternalCalculateRoute(List<HerePosition> wayPoints, HereRouteOptions options);

        /// <summary>
        /// Calculates all the possibles routes between two points.
        /// </summary>
        /// <param name="source">The source point.</param>
        /// <param name="destination">The destination point.</param>
        /// <param name="options">Options of the routes.This parameter may be left for implementation to choose.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains a list of calculated route and a routing error for each route (if any).</returns>
        protected abstract Task<List<(HereRoutingError routingError, HereRoute route)>> InternalCalculateRoutes(HerePosition source, HerePosition destination, List<HereRouteOptions> options);

        /// <summary>
        /// Matches a route from a given list of way points.
        /// </summary>
        /// <param name="wayPoints">All the way points with associated timestamp.</param>
        /// <param name="options">Route options.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        protected abstract Task<(HereRoutingError routingError, HereRoute route)> InternalMatchRoute(List<(HerePosition position, DateTime timestamp)> wayPoints, HereRouteOptions options);
    }
}
