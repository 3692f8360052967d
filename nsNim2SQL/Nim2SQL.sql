-- The database, user and table that the shipped Settings/Nim2SQL.ini writes to (MariaDB/MySQL).
-- Apply as the database's administrator: mariadb -u root < nsNim2SQL/Nim2SQL.sql
CREATE DATABASE IF NOT EXISTS nim2sql CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'nim2sql'@'127.0.0.1' IDENTIFIED BY 'nim2sql';
CREATE USER IF NOT EXISTS 'nim2sql'@'localhost' IDENTIFIED BY 'nim2sql';
GRANT ALL PRIVILEGES ON nim2sql.* TO 'nim2sql'@'127.0.0.1';
GRANT ALL PRIVILEGES ON nim2sql.* TO 'nim2sql'@'localhost';

-- The last event of each tag (T0) per destination.
CREATE TABLE IF NOT EXISTS nim2sql.alarms (
    destination  VARCHAR(10)  NOT NULL,
    tag          VARCHAR(100) NOT NULL,
    state        INT          NOT NULL,
    state_text   VARCHAR(20)  NOT NULL,
    event_id     INT          NOT NULL,
    alarm_time   DATETIME     NOT NULL,
    arrived_time DATETIME     NOT NULL,
    sender_ip    VARCHAR(50)  NOT NULL,
    filter       VARCHAR(100) NOT NULL,
    area         VARCHAR(255) NOT NULL,
    category     VARCHAR(255) NOT NULL,
    name         VARCHAR(255) NOT NULL,
    description  VARCHAR(255) NOT NULL,
    PRIMARY KEY (destination, tag)
) CHARACTER SET utf8mb4;
