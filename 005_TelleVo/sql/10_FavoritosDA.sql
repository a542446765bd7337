-- Stored procedures called by 005_TelleVo/src/FavoritosDA.cs (favourite pages of a SKY user).
DELIMITER $$

-- Resultado: 1 when the page is an active favourite of the user, else 0
DROP PROCEDURE IF EXISTS IOT_ValidarPaginaFavoritos $$
CREATE PROCEDURE IOT_ValidarPaginaFavoritos(IN UrlPagina VARCHAR(500), IN IdUsuarioSky INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) > 0 INTO Resultado FROM Favorito f
  WHERE f.UrlPagina = UrlPagina AND f.IdUsuarioSky = IdUsuarioSky AND f.Activo = 1;
END $$

-- Resultado: the message for the user
DROP PROCEDURE IF EXISTS IOT_InsertarFavorito $$
CREATE PROCEDURE IOT_InsertarFavorito(IN UrlPagina VARCHAR(500), IN IdUsuarioSky INT, OUT Resultado VARCHAR(200))
BEGIN
  IF EXISTS (SELECT 1 FROM Favorito f WHERE f.UrlPagina = UrlPagina AND f.IdUsuarioSky = IdUsuarioSky AND f.Activo = 1) THEN
    SET Resultado = 'La pagina ya esta en favoritos';
  ELSEIF EXISTS (SELECT 1 FROM Favorito f WHERE f.UrlPagina = UrlPagina AND f.IdUsuarioSky = IdUsuarioSky) THEN
    UPDATE Favorito f SET f.Activo = 1, f.FechaCreacion = NOW() WHERE f.UrlPagina = UrlPagina AND f.IdUsuarioSky = IdUsuarioSky;
    SET Resultado = 'Pagina agregada a favoritos';
  ELSE
    INSERT INTO Favorito (UrlPagina, IdUsuarioSky) VALUES (UrlPagina, IdUsuarioSky);
    SET Resultado = 'Pagina agregada a favoritos';
  END IF;
END $$

-- Resultado: the message for the user
DROP PROCEDURE IF EXISTS IOT_DesactivarFavorito $$
CREATE PROCEDURE IOT_DesactivarFavorito(IN UrlPagina VARCHAR(500), IN IdUsuarioSky INT, OUT Resultado VARCHAR(200))
BEGIN
  IF EXISTS (SELECT 1 FROM Favorito f WHERE f.UrlPagina = UrlPagina AND f.IdUsuarioSky = IdUsuarioSky AND f.Activo = 1) THEN
    UPDATE Favorito f SET f.Activo = 0 WHERE f.UrlPagina = UrlPagina AND f.IdUsuarioSky = IdUsuarioSky;
    SET Resultado = 'Pagina retirada de favoritos';
  ELSE
    SET Resultado = 'La pagina no esta en favoritos';
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPaginasFavoritasUsuario $$
CREATE PROCEDURE IOT_TraerPaginasFavoritasUsuario(IN IdUsuarioSky INT)
BEGIN
  SELECT f.IdFavorito, f.UrlPagina, f.IdUsuarioSky, f.FechaCreacion FROM Favorito f
  WHERE f.IdUsuarioSky = IdUsuarioSky AND f.Activo = 1 ORDER BY f.FechaCreacion DESC;
END $$

DELIMITER ;
